using System.Collections;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using ZalvoRo.Models.Abstract;
using ZalvoRo.Extensions;

namespace ZalvoRo.Models
{
    public class TableRow : TableElements, IEnumerable<TableCell>
    {
        #region Properties

        /// <summary>
        /// Index counts only TableCell children. A null value is ignored; any other value takes the
        /// old cell's position through Replace.
        /// </summary>
        public TableCell this[int column] {
            get => (TableCell)GetChildByIndex<TableCell>(column);
            set {
                if (value != null)
                {
                    GetChildByIndex<TableCell>(column).Replace(value);
                }
            }
        }

        /// <summary>
        /// Position among TableRow siblings only, or 0 when the row has no parent. Assignments are
        /// discarded.
        /// </summary>
        public int Index {
            get => GetIndex<TableRow>();
            set { }
        }

        public double Height {
            // Takes inches and stores them in twips, as GetHeight and SetHeight read them, so
            // 0.5 inch is stored as 720.
            get => _height.ConvertFromLongToAnyUnit(Enums.Units.inch);
            set {
                _height = value.ConvertToLong(Enums.Units.inch);
                SetNoChangeStatusAsUpdated();
            }
        }

        private long _height { get; set; }

        public List<TableCell> Cells => ExtractElements<TableCell>();

        #endregion

        public TableRow()
        {
        }

        public TableRow(params TableCell[] cells)
        {
            AddChild(cells);
        }


        #region method

        /// <summary>
        /// Reads the stored value as twips, so 1440 comes back as 1 inch.
        /// </summary>
        public double GetHeight(Enums.Units measurementUnit = Enums.Units.Twips)
            => _height.ConvertFromLongToAnyUnit(measurementUnit);

        public void SetHeight(double height, Enums.Units measurementUnit = Enums.Units.Twips)
        {
            // Stores twips: 2 inches become 2880.
            _height = height.ConvertToLong(measurementUnit);
            SetNoChangeStatusAsUpdated();
        }

        public void AddCell(TableCell cell) => AddChild(cell);

        /// <summary>
        /// Insert table row after self in table.
        /// </summary>
        /// <param name="row">Inserted row</param>
        public void InsertRowAfterSelf(TableRow row)
            => Parent.InsertChildToIndex(Index + 1, row);

        /// <summary>
        /// Insert clone table row after self in table.
        /// </summary>
        public void InsertRowAfterSelf()
            => InsertRowAfterSelf(CloneStruct());

        public void InsertRowBeforeSelf(TableRow row)
            => Parent.InsertChildToIndex(Index, row);

        public void InsertRowBeforeSelf()
            => InsertRowBeforeSelf(CloneStruct());

        public override ContentElement Clone() => CloneElement(this);

        /// <summary>
        /// Clone one table row coll to new row without content.
        /// <para>
        /// If you want to clone with content use <see cref="ContentElement.Clone()"/> method.
        /// </para>
        /// </summary>
        /// <returns>New cloned table row coll</returns>
        public TableRow CloneStruct()
        {
            // Only the row's cell structure is copied; each cell's CloneStruct decides what
            // carries over.
            TableRow clone = new TableRow();
            foreach (TableCell cell in Cells)
            {
                var newCell = cell.CloneStruct();
                clone.AddCell(newCell);
            }

            return clone;
        }

        public new IEnumerator<TableCell> GetEnumerator()
        {
            foreach (TableCell cell in Cells)
                yield return cell;
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        #endregion
    }
}
