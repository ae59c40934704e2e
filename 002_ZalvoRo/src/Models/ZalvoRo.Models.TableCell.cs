using System;
using System.Collections.Generic;
using System.IO;
using ZalvoRo.Models.Abstract;
using ZalvoRo.Models.Abstract.Interfaces;
using ZalvoRo.Models.Enums;
using ZalvoRo.Extensions;

namespace ZalvoRo.Models;

public class TableCell : TableElements, IElementContainer, ITextContainer, IDrawContainer
{
    public int Index { get { return GetIndex<TableCell>(); } set { } }

    public double Width { get { return WidthInTwips.ConvertFromLongToAnyUnit(Units.inch); } set { WidthInTwips = value.ConvertToLong(Units.inch); SetNoChangeStatusAsUpdated(); } }

    private long WidthInTwips { get; set; }

    public int GridSpan { get; set; }
    /// <summary>
    /// Margins are stored in twips. Unlike Width, these setters do not call
    /// SetNoChangeStatusAsUpdated.
    /// </summary>
    public double TopMargin { get { return TopMarginInTwips.ConvertFromLongToAnyUnit(Units.inch); } set { TopMarginInTwips = value.ConvertToLong(Units.inch); } }

    private long TopMarginInTwips { get; set; }

    public double BottomMargin { get { return BottomMarginInTwips.ConvertFromLongToAnyUnit(Units.inch); } set { BottomMarginInTwips = value.ConvertToLong(Units.inch); } }

    private long BottomMarginInTwips { get; set; }

    public double LeftMargin { get { return LeftMarginInTwips.ConvertFromLongToAnyUnit(Units.inch); } set { LeftMarginInTwips = value.ConvertToLong(Units.inch); } }

    private long LeftMarginInTwips { get; set; }

    public double RightMargin { get { return RightMarginInTwips.ConvertFromLongToAnyUnit(Units.inch); } set { RightMarginInTwips = value.ConvertToLong(Units.inch); } }

    private long RightMarginInTwips { get; set; }

    public Shading? Shading { get; set; }
    public JustificationValues TextAlignment { get; set; }
    public VerticalAlign VerticalAlignment { get; set; }
    public List<ContentElement> Contents => ExtractElements<ContentElement>();
    public bool FitText { get; set; }

    public List<Paragraph> Paragraphs => ExtractElements<Paragraph>();
    public List<Table> Tables => ExtractElements<Table>();
    public List<Chart> Charts => ExtractElements<Chart>();
    public List<Text> Texts => ExtractElements<Text>();
    public List<Image> Images => ExtractElements<Image>();
    public List<Shape> Shapes => ExtractElements<Shape>();
    public List<MultiLevelTextList> MultiLevelTextLists => ExtractElements<MultiLevelTextList>();
    public TableCell() : base()
    {

    }

    public TableCell(params ContentElement[] contents) : base()
    {
        AddChild(contents);
    }

    public double GetWidth(Units measurementUnit = Units.Twips)
    {
        return WidthInTwips.ConvertFromLongToAnyUnit(measurementUnit);
    }
    public TableCell SetWidth(double width, Units measurementUnit = Units.Twips)
    {
        WidthInTwips = width.ConvertToLong(measurementUnit);
        SetNoChangeStatusAsUpdated();
        return this;
    }

    /// <summary>
    /// Block content is added as is. Run, Image, Shape and Text are each wrapped in their own new
    /// Paragraph, so two runs give two paragraphs. An unsupported child throws after any earlier
    /// children in the same call were already added.
    /// </summary>
    public override void AddChild(params ContentElement[] children)
    {
        foreach (var child in children)
        {
            if (child is Paragraph or Table or MultiLevelTextList)
            {
                base.AddChild(child);
            }
            else if (child is Run run)
            {
                base.AddChild(new Paragraph(run));
            }
            else if (child is Image image)
            {
                base.AddChild(new Paragraph(new Run(image)));
            }
            else if (child is Shape shape)
            {
                base.AddChild(new Paragraph(new Run(shape)));
            }
            else if (child is Text text)
            {
                base.AddChild(new Paragraph(new Run(text)));
            }
            else
            {
                throw new ArgumentException($"{nameof(TableCell)} can only contain child types of {typeof(Paragraph)}, {typeof(Run)}, {typeof(Image)}, {typeof(Shape)}, {typeof(Table)}. {child.GetType()} is not supported.", nameof(child));
            }
        }
    }
    /// <summary>
    /// ++Index only computes the position plus one, because the setter discards the write. Returns
    /// this cell, not the inserted one.
    /// </summary>
    public TableCell InsertCellAfterSelf(TableCell cell)
    {
        Parent.InsertChildToIndex(++Index, cell);
        return this;
    }

    /// <summary>
    /// The new cell takes this cell's position and pushes it right. Returns the inserted cell.
    /// </summary>
    public TableCell InsertCellBeforeSelf(TableCell cell)
    {
        Parent.InsertChildToIndex(Index, cell);
        return cell;
    }

    /// <summary>
    /// Splits this cell into toRow × toColumn cells. For 2 × 3: one row is inserted, two empty
    /// copies are placed after this cell in each of the two rows, the width becomes a third, and
    /// neighbours are merged or spanned to keep the grid aligned.
    /// </summary>
    public TableCell Split(int toRow, int toColumn)
    {
        var parent = Parent as TableRow;
        var tableParent = parent.Parent as Table;
        for (int i = 1; i < toRow; i++)
        {
            parent.InsertRowAfterSelf();
        }
        // Integer division, so 1441 twips split by 2 gives 720. A toColumn of 0 throws
        // DivideByZeroException.
        WidthInTwips = WidthInTwips / toColumn;
        GridSpan = 1;
        for (int i = parent.Index; i < parent.Index + toRow; i++)
        {
            for (int j = 1; j < toColumn; j++)
            {
                // Copies keep this cell's formatting but get fresh empty content.
                var cell = CloneStruct();
                tableParent.Rows[i].Cells[Index].InsertCellAfterSelf(cell);
            }
        }
        // The other cells of the original row are merged vertically over the new rows so they keep
        // the full height. Index..Index+toColumn-1 are the split cells.
        for (int i = 0; i < parent.Cells.Count; i++)
        {
            if (i < Index || i > Index + toColumn - 1)
            {
                tableParent.MergeCells(parent.Index, i, parent.Index + toRow - 1, i);
            }
        }
        // In every row outside the split, the cell in this column spans the new sub-columns.
        for (int i = 0; i < tableParent.Rows.Count; i++)
        {
            if (i < parent.Index || i >= parent.Index + toRow)
            {
                tableParent.Rows[i].Cells[Index].GridSpan = toColumn;
            }
        }
        return this;

    }
    public Paragraph AddParagraph(Paragraph paragraph)
    {
        AddChild(paragraph);
        return paragraph;
    }
    public MultiLevelTextList AddMultiLevelTextList(MultiLevelTextList multiLevelTextList)
    {
        AddChild(multiLevelTextList);
        return multiLevelTextList;
    }
    public Text AddText(Text text)
    {
        AddChild(new Run(text));
        return text;
    }

    public Text AddText(string text)
    {
        return AddText(new Text(text));
    }
    public Image AddImage(Image image)
    {
        AddChild(image);
        return image;
    }
    public Image AddImage(Stream imageStream)
    {
        return AddImage(new Image(imageStream));
    }
    public Image AddImage(string imagePath)
    {
        return AddImage(new Image(imagePath));
    }
    public Image AddImage(ObmerenSoftware.Drawing.AnyBitmap anyBitmap)
    {
        return AddImage(new Image(anyBitmap));
    }
    public Shape AddShape(Shape shape)
    {
        AddChild(shape);
        return shape;
    }
    public Table AddTable(Table table)
    {
        AddChild(table);
        return table;
    }

    /// <summary>
    /// A TableCell argument replaces this whole cell. Any other content clears the cell first and
    /// then goes through AddChild wrapping.
    /// </summary>
    public TableCell SetContent(ContentElement content)
    {
        if (content is TableCell cell)
        {
            Replace(cell);
        }
        else
        {
            RemoveAllChildren();
            AddChild(content);
        }
        return this;
    }
    public override ContentElement Clone()
    {
        return CloneElement<TableCell>(this);
    }
    /// <summary>
    /// Keeps the formatting from Clone but replaces all content with a single empty paragraph.
    /// </summary>
    public TableCell CloneStruct()
    {
        var cell = (TableCell)Clone();
        cell.RemoveAllChildren();
        cell.AddChild(new Paragraph(new Run()));
        return cell;
    }
}
