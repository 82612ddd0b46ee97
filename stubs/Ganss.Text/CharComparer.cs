// Stand-in for the AhoCorasick library's character comparers (namespace Ganss.Text).
using System.Collections.Generic;

namespace Ganss.Text {
    /// <summary>
    /// Compares characters exactly, or ignoring case by matching and hashing invariant upper-case
    /// forms so equal characters hash alike.
    /// </summary>
    public abstract class CharComparer : IEqualityComparer<char> {
        public static CharComparer Ordinal { get; } = new OrdinalCharComparer();
        public static CharComparer OrdinalIgnoreCase { get; } = new OrdinalIgnoreCaseCharComparer();

        public abstract bool Equals(char x, char y);
        public abstract int GetHashCode(char c);

        sealed class OrdinalCharComparer : CharComparer {
            public override bool Equals(char x, char y) {
                return x == y;
            }

            public override int GetHashCode(char c) {
                return c;
            }
        }

        sealed class OrdinalIgnoreCaseCharComparer : CharComparer {
            public override bool Equals(char x, char y) {
                return x == y || char.ToUpperInvariant(x) == char.ToUpperInvariant(y);
            }

            public override int GetHashCode(char c) {
                return char.ToUpperInvariant(c);
            }
        }
    }
}
