// Stand-in for the AhoCorasick library (namespace Ganss.Text): an Aho-Corasick automaton that finds every added word in a text in one pass.
using System.Collections.Generic;

namespace Ganss.Text {
    public class AhoCorasick {
        sealed class Node {
            public readonly Dictionary<char, Node> Next;
            public Node Fail;
            // Words ending at this node, plus (after Build) those of its fail chain.
            public readonly List<string> Words = new List<string>();

            public Node(IEqualityComparer<char> comparer) {
                Next = new Dictionary<char, Node>(comparer);
            }
        }

        readonly IEqualityComparer<char> comparer;
        readonly Node root;
        bool built;

        public AhoCorasick() : this(CharComparer.Ordinal) {
        }

        public AhoCorasick(IEqualityComparer<char> comparer) {
            this.comparer = comparer;
            root = new Node(comparer);
        }

        public AhoCorasick(IEqualityComparer<char> comparer, IEnumerable<string> words) : this(comparer) {
            Add(words);
        }

        public void Add(string word) {
            if (string.IsNullOrEmpty(word)) {
                return;
            }
            Node node = root;
            foreach (char c in word) {
                Node next;
                if (!node.Next.TryGetValue(c, out next)) {
                    next = new Node(comparer);
                    node.Next.Add(c, next);
                }
                node = next;
            }
            if (!node.Words.Contains(word)) {
                node.Words.Add(word);
            }
            built = false;
        }

        public void Add(IEnumerable<string> words) {
            foreach (string word in words) {
                Add(word);
            }
        }

        // Breadth-first: fail links point at the longest proper suffix that is also a path of the trie.
        void Build() {
            List<Node> all = new List<Node>();
            Queue<Node> queue = new Queue<Node>();
            root.Fail = null;
            foreach (Node child in root.Next.Values) {
                child.Fail = root;
                queue.Enqueue(child);
            }
            while (queue.Count > 0) {
                Node node = queue.Dequeue();
                all.Add(node);
                foreach (KeyValuePair<char, Node> pair in node.Next) {
                    Node fail = node.Fail;
                    Node target;
                    while (fail != null && !fail.Next.TryGetValue(pair.Key, out target)) {
                        fail = fail.Fail;
                    }
                    pair.Value.Fail = fail == null ? root : fail.Next[pair.Key];
                    queue.Enqueue(pair.Value);
                }
            }
            // Nodes come in breadth-first order, so each fail target already holds its own full list.
            foreach (Node node in all) {
                foreach (string word in node.Fail.Words) {
                    if (!node.Words.Contains(word)) {
                        node.Words.Add(word);
                    }
                }
            }
            built = true;
        }

        // Every occurrence of every added word, in the order their ends are reached.
        public IEnumerable<WordMatch> Search(string text) {
            if (!built) {
                Build();
            }
            Node node = root;
            for (int i = 0; i < text.Length; i++) {
                char c = text[i];
                Node next;
                while (node != root && !node.Next.ContainsKey(c)) {
                    node = node.Fail;
                }
                if (node.Next.TryGetValue(c, out next)) {
                    node = next;
                }
                foreach (string word in node.Words) {
                    yield return new WordMatch { Index = i - word.Length + 1, Word = word };
                }
            }
        }
    }
}
