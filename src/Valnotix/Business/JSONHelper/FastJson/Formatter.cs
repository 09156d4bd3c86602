/*
 * Reformats compact JSON text into an indented, multi-line layout in one pass over the input.
 * PrettyPrint tracks whether it is inside a single- or double-quoted string and rewrites structure
 * only outside strings. There it adds a newline and indentation after opening brackets and commas
 * and before closing brackets, puts a space after colons, and strips whitespace. IsEscaped decides
 * whether a quote closes the current string, and AppendIndent writes the current depth using the
 * shared Indent string.
 */
using System;
using System.Text;

namespace Valnotix.Business.JSONHelper.FastJson
{
    internal static class Formatter
    {
        /// <summary>
        /// Shared by all calls, so changing it alters the indentation of every later PrettyPrint
        /// result.
        /// </summary>
        public static string Indent = "    ";

        public static void AppendIndent(StringBuilder sb, int count)
        {
            // A zero or negative count, as after an unmatched closing bracket, appends nothing.
            while (count > 0)
            {
                sb.Append(Indent);
                count--;
            }
        }

        public static bool IsEscaped(StringBuilder sb, int index)
        {
            bool escaped = false;
            // Counts the run of backslashes directly before index: an odd run escapes the
            // character, and an even run is only escaped backslashes. A quote after two
            // backslashes is therefore not escaped, while a quote after one is.
            while (index > 0 && sb[--index] == '\\')
            {
                escaped = !escaped;
            }
            return escaped;
        }

        public static string PrettyPrint(string input)
        {
            StringBuilder stringBuilder = new StringBuilder(input.Length * 2);
            char? quoteState = null;
            int indentation = 0;
            for (int i = 0; i < input.Length; i++)
            {
                char current = input[i];
                switch (current)
                {
                    case '"':
                    case '\'':
                        stringBuilder.Append(current);
                        // The quote is appended before the check so IsEscaped can look at the
                        // characters before it. A single quote inside a double-quoted string does
                        // not match quoteState and is copied as plain text.
                        if (quoteState == null)
                        {
                            quoteState = current;
                        }
                        else if (current == quoteState && !IsEscaped(stringBuilder, stringBuilder.Length - 1))
                        {
                            quoteState = null;
                        }
                        break;
                    case '[':
                    case '{':
                        stringBuilder.Append(current);
                        if (quoteState == null)
                        {
                            stringBuilder.AppendLine();
                            AppendIndent(stringBuilder, ++indentation);
                        }
                        break;
                    case ']':
                    case '}':
                        if (quoteState != null)
                        {
                            stringBuilder.Append(current);
                        }
                        else
                        {
                            stringBuilder.AppendLine();
                            // Depth is lowered before indenting so the closing bracket lines up
                            // with the line that opened it.
                            AppendIndent(stringBuilder, --indentation);
                            stringBuilder.Append(current);
                        }
                        break;
                    case ',':
                        stringBuilder.Append(current);
                        if (quoteState == null)
                        {
                            stringBuilder.AppendLine();
                            AppendIndent(stringBuilder, indentation);
                        }
                        break;
                    case ':':
                        if (quoteState == null)
                        {
                            stringBuilder.Append(": ");
                        }
                        else
                        {
                            stringBuilder.Append(current);
                        }
                        break;
                    default:
                        // Whitespace outside strings is dropped because the formatter inserts its
                        // own line breaks and indentation.
                        if (quoteState != null || !char.IsWhiteSpace(current))
                        {
                            stringBuilder.Append(current);
                        }
                        break;
                }
            }
            return stringBuilder.ToString();
        }
    }
}
