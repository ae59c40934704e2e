using Xunit;
using ZalvoRo.Models;
using ZalvoRo.Models.Abstract;
using ZalvoRo.Models.Enums;

namespace ZalvoRo.Tests;

public class ModelTests
{
    [Fact]
    public void Cell_width_is_kept_in_twips_and_read_back_in_any_unit()
    {
        var cell = new TableCell { Width = 1.5 };

        Assert.Equal(2160, cell.GetWidth(Units.Twips));
        Assert.Equal(3.81, cell.GetWidth(Units.cm), 6);
        Assert.Equal(1.5, cell.Width);
    }

    [Fact]
    public void Shape_width_is_kept_in_emu_and_read_back_in_any_unit()
    {
        var shape = new Shape { Width = 72 };

        Assert.Equal(914400, shape.GetWidth(Units.EMU));
        Assert.Equal(1, shape.GetWidth(Units.inch));
        Assert.Equal(72, shape.Width);
    }

    [Fact]
    public void Editing_a_loaded_text_marks_it_updated_but_an_equal_value_does_not()
    {
        var text = new Text("a") { Status = ElementStatus.NoChange };

        text.Text = "a";
        Assert.Equal(ElementStatus.NoChange, text.Status);

        text.Text = "b";
        Assert.Equal(ElementStatus.Updated, text.Status);
    }

    [Fact]
    public void Editing_a_new_element_keeps_it_new()
    {
        var text = new Text("a");

        text.Text = "b";

        Assert.Equal(ElementStatus.New, text.Status);
    }

    [Fact]
    public void Setters_of_loaded_images_shapes_and_tables_record_the_edit()
    {
        var image = new Image { Status = ElementStatus.NoChange };
        var shape = new Shape { Status = ElementStatus.NoChange };
        var table = new Table { Status = ElementStatus.NoChange };

        image.Width = 10;
        shape.Angle = 90;
        table.Width = 2;

        Assert.All(new ContentElement[] { image, shape, table },
            element => Assert.Equal(ElementStatus.Updated, element.Status));
    }

    [Fact]
    public void Removing_a_loaded_element_flags_it_deleted_while_a_new_one_is_taken_out()
    {
        var loaded = new Text("a") { Status = ElementStatus.NoChange };
        var added = new Text("b");
        var run = new Run(loaded, added);

        loaded.Remove();
        added.Remove();

        Assert.Equal(ElementStatus.Deleted, loaded.Status);
        Assert.Equal(new ContentElement[] { loaded }, run.Children);
    }

    [Fact]
    public void Adding_a_text_to_a_paragraph_wraps_it_in_a_run_and_sets_both_parents()
    {
        var paragraph = new Paragraph { Status = ElementStatus.NoChange };

        var text = paragraph.AddText("a");

        var run = Assert.IsType<Run>(text.Parent);
        Assert.Same(paragraph, run.Parent);
        Assert.Equal(ElementStatus.Updated, paragraph.Status);
    }

    [Fact]
    public void Twips_are_read_back_as_points_with_their_fraction()
    {
        Assert.Equal(1.5, new TableCell().SetWidth(30).GetWidth(Units.pt));
    }

    [Fact]
    public void Children_inserted_at_an_index_in_one_call_keep_their_order()
    {
        Text a = new("a"), b = new("b"), c = new("c"), d = new("d");
        var run = new Run(a, d);

        run.InsertChildToIndex(1, b, c);

        Assert.Equal(new ContentElement[] { a, b, c, d }, run.Children);
    }

    [Fact]
    public void A_removed_list_item_leaves_the_list()
    {
        var list = new MultiLevelTextList();
        ListItem first = new(new Paragraph(new Text("a"))), second = new(new Paragraph(new Text("b")));
        list.AddItem(first);
        list.AddItem(second);

        list.RemoveItem(first);

        Assert.Equal(new[] { second }, list.Items);
    }

    [Fact]
    public void A_vertical_flip_turns_the_shape_upside_down_not_sideways()
    {
        var shape = new Shape();

        shape.FlipVertical();

        Assert.Equal(180, shape.Angle);
    }

    [Fact]
    public void A_reset_style_is_at_defaults_again()
    {
        var style = new TextStyle { TextFont = new Font(), Shading = new Shading(), Emphasis = EmphasisMarkValues.Dot, SpecVanish = true };

        style.Reset();

        Assert.Equal((null, null, null, false), (style.TextFont, style.Shading, style.Emphasis, style.SpecVanish));
    }

    [Fact]
    public void Removing_a_loaded_element_without_a_parent_flags_it_deleted()
    {
        var paragraph = new Paragraph(new Text("a")) { Status = ElementStatus.NoChange };

        paragraph.Remove();

        Assert.Equal(ElementStatus.Deleted, paragraph.Status);
    }
}
