/*
 * Counts the ListItem ancestors of a list item by climbing Parent links through MultiLevelTextList
 * and ListItem nodes, stopping at any other type or null. For example, an item in a list nested
 * inside another item has depth 1.
 */
using ZalvoRo.Models;
using ZalvoRo.Models.Abstract;

namespace ZalvoRo.Extensions
{
    internal static class ZalvoRoExtension
    {
        public static int GetListDepth(this ListItem li)
        {
            int depth = 0;
            ContentElement node = li.Parent;
            while (node is MultiLevelTextList || node is ListItem)
            {
                if(node is ListItem)
                {
                    depth++;
                }
                node = node.Parent;
            }
            return depth;
        }
    }
}
