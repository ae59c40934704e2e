/*
 * Replaces only the six German umlaut HTML entities with their characters; other entities stay as
 * they are, and a null input throws on the first Replace.
 */
namespace BelteLor
{
    internal static class StringHandler
    {
        public static string RemoveHtmlChars(string input)
        {
            string output = input;
            output = output.Replace("&auml;", "ä");
            output = output.Replace("&ouml;", "ö");
            output = output.Replace("&uuml;", "ü");
            output = output.Replace("&Auml;", "Ä");
            output = output.Replace("&Ouml;", "Ö");
            output = output.Replace("&Uuml;", "Ü");
            return output;
        }
    }
}
