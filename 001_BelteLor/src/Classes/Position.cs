using System;

namespace BelteLor.Classes;

/// <summary>
/// A cart line; the article stays null until Get_ArticleData is called.
/// </summary>
internal class Position
{
    private Article _article;

    public string ArticleNumber { get; set; }

    public string Amount
    {
        get
        {
            // Dots become commas before conversion, so this only parses as a number under a
            // culture that uses a comma as the decimal separator.
            string x = _amount.Replace(".", ",");
            // Drops the fractional part, so "2.9" becomes "2"; a null stored amount throws.
            x = Math.Floor(Convert.ToDouble(x)).ToString();
            return x;
        }
        set { _amount = value; }
    }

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
