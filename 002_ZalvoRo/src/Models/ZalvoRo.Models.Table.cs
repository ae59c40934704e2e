using ZalvoRo.Models.Abstract;
using ZalvoRo.Models.Enums;
using ZalvoRo.Extensions;
using ZalvoRo.Models.Abstract.Interfaces;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;

namespace ZalvoRo.Models;

public class Table : TableElements, IEnumerable<TableCell>, IEnumerable<TableRow>
{
    /// <summary>
    /// Computed from this table's position among sibling tables. Assignments are ignored.
    /// </summary>
    public int Index { get { return GetIndex<Table>(); } set { } }

    public new TableRow this[int row]
    {
        get { return GetRow(row); }
        // A null value is ignored. Otherwise the existing row at that index is replaced in place,
        // so the index must already exist.
        set
        {
            var tableRow = GetRow(row);
            if (value is not null)
            {
                tableRow.Replace(value);
            }
        }
    }

    public new TableCell this[int row, int column]
    {
        get { return GetCell(row, column); }
        set { SetCellValue(row, column, value); }
    }
    /// <summary>
    /// Stored in whole twips but exposed in inches, while GetWidth/SetWidth default to twips. For
    /// example, 1.5 inches is stored as 2160.
    /// </summary>
    public double Width { get { return WidthInTwips.ConvertFromLongToAnyUnit(Units.inch); } set { WidthInTwips = value.ConvertToLong(Units.inch); SetNoChangeStatusAsUpdated(); } }

    private long WidthInTwips { get; set; }

    /// <summary>
    /// Rebuilt from the children on every access.
    /// </summary>
    public List<TableRow> Rows => ExtractElements<TableRow>();
    public TableStyle Style { get; set; }
    public Shading? Shading { get; set; }
    public Direction Direction { get; set; }
    public List<MergeCell>? MergedCells { get; set; }
    public ZebraColor? Zebra { get; set; }


    public Table() : base()
    {

    }

    public Table(params TableRow[] rows) : base()
    {
        AddChild(rows);
    }
    /// <summary>
    /// Builds a row × column grid. The table and every cell share one TableBorders instance, so
    /// editing one side's style changes them all.
    /// </summary>
    public Table(int row, int column) : base()
    {
        var border = new TableBorders
        {
            LeftBorder = new BorderStyle { BorderValue = BorderValues.Single, BorderSize = 2, BorderSpace = 1, BorderColor = Color.Black },
            TopBorder = new BorderStyle { BorderValue = BorderValues.Single, BorderSize = 2, BorderSpace = 1, BorderColor = Color.Black },
            RightBorder = new BorderStyle { BorderValue = BorderValues.Single, BorderSize = 2, BorderSpace = 1, BorderColor = Color.Black },
            BottomBorder = new BorderStyle { BorderValue = BorderValues.Single, BorderSize = 2, BorderSpace = 1, BorderColor = Color.Black }
        };
        Borders = border;
        for (int i = 0; i < row; i++)
        {
            var tableRow = new TableRow();
            for (int j = 0; j < column; j++)
            {
                // Each cell starts with one empty paragraph so it has content.
                var tableCell = new TableCell(new Paragraph(new Run())){ Borders = border };
                tableRow.AddChild(tableCell);
            }
            AddChild(tableRow);
        }
        Style = TableStyle.TableGrid;
    }

    public Table AddRow(TableRow row)
    {
        AddChild(row);
        return this;
    }
    public double GetWidth(Units measurementUnit = Units.Twips)
    {
        return WidthInTwips.ConvertFromLongToAnyUnit(measurementUnit);
    }
    public Table SetWidth(double width, Units measurementUnit = Units.Twips)
    {
        WidthInTwips = width.ConvertToLong(measurementUnit);
        SetNoChangeStatusAsUpdated();
        return this;
    }

    public List<ContentElement> GetCellValue(int row, int column)
    {
        return ((ParentElement)(GetChildByIndex<TableRow>(row) as TableRow).GetChildByIndex<TableCell>(column)).Children;
    }
    public TableCell GetCell(int row, int column)
    {
        return (TableCell)(GetChildByIndex<TableRow>(row) as TableRow).GetChildByIndex<TableCell>(column);
    }
    public TableRow GetRow(int row)
    {
        return GetChildByIndex<TableRow>(row) as TableRow;
    }
    public Table SetCellValue(int row, int column, ContentElement content)
    {
        GetCell(row, column).SetContent(content);
        return this;
    }

    public Table RemoveRow(int index)
    {
        GetChildByIndex<TableRow>(index).Remove();
        return this;
    }
    /// <summary>
    /// Appends one cell to the end of each row, with no width or borders set.
    /// </summary>
    public Table AddColumn()
    {
        foreach (var row in Rows)
        {
            row.AddCell(new TableCell());
        }
        return this;
    }
    /// <summary>
    /// Every row must have a cell at this index.
    /// </summary>
    public Table RemoveColumn(int index)
    {
        foreach (var row in Rows)
        {
            row.GetChildByIndex<TableCell>(index).Remove();
        }
        return this;
    }
    /// <summary>
    /// Records the range; the next save merges its cells in the file and in this table, and clears
    /// the list. Ranges are not checked. The list is created on first use.
    /// </summary>
    public Table MergeCells(int startRow, int startColumn, int endRow, int endColumn)
    {
        if (MergedCells == null)
        {
            MergedCells = new List<MergeCell>();
        }
        MergedCells.Add(new MergeCell
        {
            StartRow = startRow,
            StartColumn = startColumn,
            EndRow = endRow,
            EndColumn = endColumn
        });
        return this;
    }
    public Table Split(int row, int column,  int toRow, int toColumn)
    {
        Rows[row].Cells[column].Split(toRow,toColumn);
        return this;
    }
    public override ContentElement Clone()
    {
        return CloneElement<Table>(this);
    }
    /// <summary>
    /// Yields cells row by row, left to right. A foreach over a Table therefore gets cells, and
    /// rows need the IEnumerable&lt;TableRow&gt; cast.
    /// </summary>
    public IEnumerator<TableCell> GetEnumerator()
    {
        foreach (var row in Rows)
        {
            foreach (var cell in row.Cells)
            {
                yield return cell;
            }
        }
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }
    IEnumerator<TableRow> IEnumerable<TableRow>.GetEnumerator()
    {
        foreach (var row in Rows)
        {
            yield return row;
        }
    }
}
