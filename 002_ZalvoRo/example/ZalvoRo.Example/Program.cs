// Opens a .docx, prints its paragraphs and tables, adds a paragraph and saves the document to a
// second path. Saving goes through the library's licence check, whose answer is printed.
using ZalvoRo;
using ZalvoRo.Models;

// Exit codes: 1 for wrong usage, 0 when the file is saved, 2 when the save throws.
if (args.Length < 2)
{
    Console.WriteLine("usage: ZalvoRo.Example <input.docx> <output.docx>");
    return 1;
}

var document = new WordDocument(args[0]);

Console.WriteLine("Paragraphs:");
foreach (var paragraph in document.Paragraphs)
{
    // A paragraph prints as its texts joined with no separator.
    Console.WriteLine("  " + string.Concat(paragraph.Texts.Select(text => text.Text)));
}

Console.WriteLine("Tables:");
foreach (var table in document.Tables)
{
    Console.WriteLine($"  table {table.Index}:");
    foreach (var row in table.Rows)
    {
        Console.WriteLine("    | " + string.Join(" | ", row.Cells.Select(cell => string.Concat(cell.Texts.Select(text => text.Text)))) + " |");
    }
}

document.AddParagraph(new Paragraph(new Text("Added by ZalvoRo.Example.")));

// Any exception from SaveAs is reported as a refusal, including I/O errors on the output path.
try
{
    document.SaveAs(args[1]);
    Console.WriteLine("Licence check passed; saved to " + args[1]);
    return 0;
}
catch (Exception ex)
{
    Console.WriteLine($"Licence check refused the save ({ex.GetType().Name}): {ex.Message}");
    return 2;
}
