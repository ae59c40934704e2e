using System.Linq;
using System.Xml;

namespace ZalvoRo.Extensions
{
    internal static class XmlElementWalker
    {
        /// <summary>
        /// Walks every descendant element of the given element.
        /// </summary>
        /// <param name="element">The element to start from</param>
        public static void VisitElements(XmlElement element)
        {
            // A null start element is accepted and visits nothing.
            if (element == null)
            {
                return;
            }
            foreach (XmlNode childNode in element.ChildNodes)
            {
                // Text, comment and other non-element nodes are skipped and never visited.
                if (childNode.NodeType == XmlNodeType.Element)
                {
                    // Recursion depth grows with element nesting, so each nested level adds a
                    // stack frame.
                    VisitElements((XmlElement)childNode);
                }
            }
        }
    }
}
