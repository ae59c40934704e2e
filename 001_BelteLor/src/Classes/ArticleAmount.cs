namespace BelteLor.Classes;

/// <summary>
/// One row of the manual label window: an article and how many of it to print.
/// </summary>
internal class ArticleAmount
{
    public Article article { get; set; }
    public int amount { get; set; }

    public ArticleAmount()
    {
    }

    /// <summary>
    /// article must be set first. Position keeps the amount as text, so the int is turned into a
    /// string, e.g. 3 becomes "3".
    /// </summary>
    public Position ConverToPosition()
    {
        var position = new Position();
        position.ArticleNumber = article.ArticleNumber;
        position.Amount = amount.ToString();
        return position;
    }
}
