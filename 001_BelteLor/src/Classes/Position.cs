/*
 * Describes one cart line: the article number and the amount as text. The article is loaded only
 * when Get_ArticleData is called, and Get_Article and ArticleText return or use it after that.
 */
using System;
using System.Globalization;

namespace BelteLor.Classes;

internal class Position
{
    private Article _article;

    public string ArticleNumber { get; set; }

    public string Amount
    {
        get
        {
            // Commas become dots before conversion, so "2,9" and "2.9" both parse under any culture.
            string x = _amount.Replace(",", ".");
            // Floors rather than rounds, so "3.7" gives "3" and "-1.5" gives "-2"; the result is
            // turned back into text under the current culture.
            x = Math.Floor(Convert.ToDouble(x, CultureInfo.InvariantCulture)).ToString();
            return x;
        }
        set { _amount = value; }
    }

    /// <summary>
    /// Needs Get_ArticleData to have run; for example, size 12 gives "12mm " followed by the
    /// waregroup name.
    /// </summary>
    public string ArticleText => Get_Article().Size + "mm " + Get_Article().Waregroup.WgName;

    private string _amount { get; set; }

    public void Get_ArticleData()
    {
        _article = new Article(ArticleNumber);
    }

    public Article Get_Article()
    {
        return _article;
    }
}
