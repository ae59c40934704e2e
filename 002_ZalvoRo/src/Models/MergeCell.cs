/*
 * Holds the first and last row and column of a merged cell range.
 */
namespace ZalvoRo.Models
{
    public class MergeCell
    {
        public int StartRow { get; set; }

        public int StartColumn { get; set; }

        public int EndRow { get; set; }

        public int EndColumn { get; set; }
    }
}
