/*
 * Loads one units row by id through MySql.Get_Data and shows its two name columns.
 */
using System.Collections.Generic;

namespace BelteLor.Classes;

public class Unit
{
    readonly Dictionary<string, object> _mysqlData;
    /// <summary>
    /// No matching row leaves the map empty, so this access throws KeyNotFoundException.
    /// </summary>
    public string UnitName => _mysqlData["name"].ToString();
    public string UnitNameEn => _mysqlData["name_en"].ToString();

    public Unit(int unitId)
    {
        _mysqlData = new MySql().Get_Data($"SELECT * FROM units WHERE unit_id = {unitId}");
    }
}
