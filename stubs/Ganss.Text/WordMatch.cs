// Stand-in for the AhoCorasick library's match result (namespace Ganss.Text): a word found at a position of the searched text.
namespace Ganss.Text {
    public struct WordMatch {
        // Position in the searched text where the word starts.
        public int Index { get; set; }
        // The word as it was added.
        public string Word { get; set; }

        public override string ToString() {
            return Index + ":" + Word;
        }
    }
}
