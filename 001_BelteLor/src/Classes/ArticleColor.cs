using System.Collections.Generic;
using MySql.Data.MySqlClient;

namespace BelteLor.Classes;

/// <summary>
/// Loads its colour row from the database in the constructor.
/// </summary>
public class ArticleColor
{
    readonly Dictionary<string, object> _mysqlData;
    public string ColorName => _mysqlData["name"].ToString();
    public string ColorNameEn => _mysqlData["name_en"].ToString();

    public ArticleColor(int colorId)
    {
        // The id is passed as a parameter, not joined into the SQL text. Both name properties read
        // from this one row.
        _mysqlData = new MySql().Get_Data("SELECT * FROM colors WHERE color_id = @colorId",
            new MySqlParameter("@colorId", colorId));
    }
}
