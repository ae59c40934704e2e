using System;
using System.Collections.Generic;

namespace BelteLor.Classes;

/// <summary>
/// A read-only view over one article_specialOffers row; every property throws if its column is
/// missing.
/// </summary>
public class SpecialOffer
{
    Dictionary<string, object> mysqlData;

    public string ArticleNumber
    {
        get { return mysqlData["articlenumber"].ToString(); }
    }
    public string name_de
    {
        get { return mysqlData["name_de"].ToString(); }
    }
    public string name_en
    {
        get { return mysqlData["name_en"].ToString(); }
    }
    public double price
    {
        // A DBNull price throws here.
        get { return Convert.ToDouble(mysqlData["price"]); }
    }
    public string imagePath
    {
        get { return mysqlData["image"].ToString(); }
    }

    public SpecialOffer(Dictionary<string, object> mysqlData)
    {
        this.mysqlData = mysqlData;
    }
}
