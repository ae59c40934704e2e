// Stand-in for the page-container interface of the maker's shared library ObmerenSoftware, which
// no registry serves. Written from the product's explicit implementations in bkfyhs.cs, not from
// any published code; only the members implemented there.
using System.Collections.Generic;

namespace ObmerenSoftware
{
    /// <summary>
    /// A document whose text can be read page by page.
    /// </summary>
    public interface IDocumentPageContainer
    {
        int PageCount { get; }

        string ExtractTextFromPage(int pageIndex);

        string ExtractTextFromPages(IEnumerable<int> pageIndexes);
    }
}
