using ZalvoRo.Models.Enums;

using System.Drawing;

namespace ZalvoRo.Models.Abstract
{
    /// <summary>
    /// Base class for tables and rows
    /// </summary>
    public abstract class TableElements : ParentElement
    {
        /// <summary>
        /// Table borders settings
        /// </summary>
        public TableBorders Borders { get; set; }
        /// <summary>
        /// 背景颜色
        /// </summary>      
        public Color BackgroundColor { get; set; }

        /// <summary>
        /// 设置单元格边框
        /// </summary>
        /// <param name="borders"></param>
        public void SetBorders(TableBorders borders)
        {
            // The reference is stored as given, so later changes to the same TableBorders object
            // show on this element.
            Borders = borders;
        }
    }
}
