/*
 * Builds a slash-separated name path from trans up to root, such as "Root/Panel/Button", by
 * prepending "/name" while walking parents. It returns empty if root is never reached.
 */
using UnityEngine;
using System.Text;

namespace Utility
{
    public static class TransformHelper
    {
        public static string GetPath(Transform root, Transform trans)
        {
            StringBuilder stringBuilder = new StringBuilder();

            Transform cur = trans;
            while (cur != null)
            {
                stringBuilder.Insert(0, cur.name);
                stringBuilder.Insert(0, '/');

                cur = cur.parent;
                if (cur == root)
                {
                    // With a null root the walk ends above the top object, so the result starts
                    // with a slash, such as "/Canvas/Button".
                    if (cur != null)
                        stringBuilder.Insert(0, cur.name);
                    return stringBuilder.ToString();
                }
            }

            return string.Empty;
        }
    }
}
