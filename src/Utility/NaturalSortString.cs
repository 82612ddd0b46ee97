/*
 * An IComparer<string> for natural ordering. Each string is split into alternating runs of digits
 * and non-digits, and the runs are compared pairwise so that "file2" sorts before "file10".
 * Numeric runs compare by value and text runs by string.CompareTo. At the same position, a number
 * sorts before text. If all shared runs match, the string with fewer runs sorts first. The split
 * buffer is one instance field reused by every call.
 */
using System.Collections.Generic;

namespace Utility
{
    public class NaturalSortString : IComparer<string>
    {
        private char[] _splitBuffer = new char[256];

        public int Compare(string x, string y)
        {
            var xList = SplitByNumbers(x);
            var yList = SplitByNumbers(y);
            int a, b;
            int size = xList.Count >= yList.Count ? yList.Count : xList.Count; // 小さいほうに合わせる

            for (var i = 0; i < size; i++)
            {
                // 同じだったら次の文字列へ行く
                if (xList[i].Equals(yList[i])) continue;

                // A digit run too long for int fails TryParse and is then treated as text.
                var ix = int.TryParse(xList[i], out a);
                var iy = int.TryParse(yList[i], out b);

                bool bothIsNumber = ix && iy;
                bool bothIsString = !ix && !iy;

                if (bothIsNumber)
                    return a.CompareTo(b);

                if (bothIsString)
                    return xList[i].CompareTo(yList[i]);

                // どちらかが数、どちらかが string なら 数の方が文字列より前(小さい)
                if (ix)
                    return -1;    // 数値が先
                else
                    return 1;
            } // end for

            // All shared runs are equal here, so "a1" (2 runs) sorts before "a1b" (3 runs).
            return xList.Count.CompareTo(yList.Count);
        } // end compare

        private IList<string> SplitByNumbers(string val) 
        {
            IList<string> ret = new List<string>();
            int i = 0;
            int tail = 0;
            
            // Each pass takes one non-digit run and then one digit run, so "ab12c" gives "ab",
            // "12", "c".
            while (i < val.Length)
            {
                // DIGIT以外の間は _splitBuffer に入れる
                while (i < val.Length && !char.IsDigit(val[i]))
                    _splitBuffer[tail++] = val[i++];
                // 数字以外の部分を追加
                if (tail > 0) 
                {
                    ret.Add(new string(_splitBuffer, 0, tail));
                    tail = 0;
                }
                // DIGITの間は _splitBuffer に入れる

                while (i < val.Length && char.IsDigit(val[i]))
                    _splitBuffer[tail++] = val[i++];
                // 数字の部分を追加
                if (tail > 0) 
                {
                    ret.Add(new string(_splitBuffer, 0, tail));
                    tail = 0;
                }
            }
            return ret;
        }
    }
}
