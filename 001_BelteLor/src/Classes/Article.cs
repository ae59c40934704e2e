using System;
using System.Collections.Generic;

namespace BelteLor.Classes;

/// <summary>
/// Loads its article row from the database in the constructor, together with its waregroup, unit
/// and colour. An unknown article number throws.
/// </summary>
public class Article
{
    readonly Dictionary<string, object> _mysqlData;

    public string ArticleNumber { get; }
    public string Size => _mysqlData["size"].ToString();
    public double Price => Convert.ToDouble(_mysqlData["price"]);
    public Waregroup Waregroup { get; }
    public Unit Unit { get; }
    public ArticleColor Color { get; }

    public Article(string articleNumber)
    {
        ArticleNumber = articleNumber;
        // Each Article runs its own database read through a new MySql, so building many of them
        // means many reads. Size and Price read this row on every access.
        _mysqlData = new MySql().Get_Articles()[articleNumber];
        // Convert.ToInt32 throws on a DBNull id, so an article without a waregroup, unit or colour
        // cannot be built.
        Waregroup = new Waregroup(Convert.ToInt32(_mysqlData["waregroup_id"]));
        Unit = new Unit(Convert.ToInt32(_mysqlData["unit_id"]));
        Color = new ArticleColor(Convert.ToInt32(_mysqlData["color_id"]));
    }
}
