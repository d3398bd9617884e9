/*
 * Indents text by a given number of spaces before appending it, for printing script trees.
 */
using System.Text;

namespace Torlatec.Script {
    public class expressionFormat {
        public static StringBuilder Append(StringBuilder s, string text, int space) {
            while ((--space) >= 0)
                s.Append(' ');
            return s.Append(text);
        }

        public static StringBuilder AppendLine(StringBuilder s, string text, int space) {
            while ((--space) >= 0)
                s.Append(' ');
            return s.AppendLine(text);
        }

        public static void ConditionalAppendLine(StringBuilder s) {
            // Expects a non-empty builder, and adds a line break only when the last character
            // isn't already one.
            if (s[s.Length - 1] != '\n')
                s.AppendLine();
        }
    }
}
