/*
 * Loads one waregroup row by id and returns its header, passed through
 * StringHandler.RemoveHtmlChars, along with its English header.
 */
using System.Collections.Generic;

namespace BelteLor.Classes;

public class Waregroup
{
    readonly Dictionary<string, object> _mysqlData;
    public string WgName => StringHandler.RemoveHtmlChars(_mysqlData["header"].ToString());
    public string WgNameEn => _mysqlData["header_en"].ToString();

    /// <summary>
    /// Leaves _mysqlData null, so reading either name on this instance throws
    /// NullReferenceException.
    /// </summary>
    public Waregroup()
    {
    }

    public Waregroup(int waregroupId)
    {
        _mysqlData = new MySql().Get_Data("SELECT * FROM waregroup WHERE waregroup_id = " + waregroupId.ToString());
    }
}
