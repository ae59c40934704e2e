/*
 * Fills a Word label sheet from an order's positions and then opens it. The constructor loads the
 * template and walks the positions in order, writing each into the next table cell. It starts
 * emptySets cells in, so slots already used on a sheet are skipped. The two static helpers turn
 * that running count into a row and a column. The result is saved as Labels.docx in the working
 * directory and handed to the shell to open.
 */
using ZalvoRo;
using BelteLor.Classes;
using ZalvoRo.Models;
using System.Diagnostics;
using ZalvoRo.Models.Enums;

namespace BelteLor
{
    internal class Label2WordProcessor
    {
        public Label2WordProcessor(Order order, int emptySets = 0, bool isEnglish = false)
        {
            WordDocument doc = new WordDocument(@"Templates/Labelprint Template.docx");           
            // Running slot index: position n goes into slot emptySets + n, so emptySets 3 puts the
            // first label in row 0, column 6.
            int count = emptySets;

            var artikelnr = new TextStyle
            {
                TextFont = new Font() { FontSize = 16 },
                Color = Color.FromArgb(115, 151, 81),
                IsBold = true,
                Underline = new Underline(),
            };

            var groessen = new TextStyle
            {
                TextFont = new Font() { FontSize = 12 },
                IsBold = true
            };

            foreach (Classes.Position item in order.positions)
            {
                item.Get_ArticleData();
                var nrTextElement = new Text(@"Art-Nr. " + item.ArticleNumber) { Style = artikelnr };
                var groesseTestElement = new Text(".") { Style = groessen };
                var sizeTestElement = new Text(@item.Get_Article().Size + " mm") { Style = groessen };
                var wgNameTextElement = new Text("") { Style = groessen };
                var colorTextElement = new Text("") { Style = groessen };
                var amountTextElement = new Text("") { Style = groessen };

                // The flag only picks between the plain and the En names for ware group, color and
                // unit; article number and size are written the same either way.
                if(!isEnglish)
                {
                    wgNameTextElement.Text = item.Get_Article().Waregroup.WgName;
                    colorTextElement.Text = item.Get_Article().Color.ColorName;
                    amountTextElement.Text = item.Amount + " " + item.Get_Article().Unit.UnitName;
                }
                else
                {
                    wgNameTextElement.Text = item.Get_Article().Waregroup.WgNameEn;
                    colorTextElement.Text = item.Get_Article().Color.ColorNameEn;
                    amountTextElement.Text = item.Amount + " " + item.Get_Article().Unit.UnitNameEn;
                }

               

                var paraStyle = new ParagraphStyle();
                paraStyle.Justification = JustificationValues.Center;

                var para = new Paragraph(groesseTestElement);
                para.SetStyle(paraStyle);
                var para2 = new Paragraph(sizeTestElement);
                para2.SetStyle(paraStyle);
                var para3 = new Paragraph(wgNameTextElement);
                para3.SetStyle(paraStyle);
                var para4 = new Paragraph(colorTextElement);
                para4.SetStyle(paraStyle);
                var para5 = new Paragraph(amountTextElement);
                para5.SetStyle(paraStyle);


                // Precondition: the template's first table must have enough rows for emptySets
                // plus all positions at five per row, and at least nine columns, or this indexer
                // fails.
                var cell = doc.Tables[0].Rows[GetRowFromCount(count)].Cells[GetColumnFromCount(count)];
                // The article number goes into the cell's existing first paragraph, while size,
                // ware group, color and amount each become a new centered paragraph below it.
                cell.Paragraphs[0].AddText(nrTextElement);
                cell.AddParagraph(para2);
                cell.AddParagraph(para3);
                cell.AddParagraph(para4);
                cell.AddParagraph(para5);

                count++;
            }

            // Saved relative to the current directory; UseShellExecute lets the system open the
            // file with whatever program is registered for .docx.
            doc.SaveAs("Labels.docx");

            using Process p = new Process();
            p.StartInfo = new ProcessStartInfo("Labels.docx")
            {
                UseShellExecute = true
            };
            p.Start();
        }

        /// <summary>
        /// Maps a slot to every second table column, 0 through 8, so the odd columns are never
        /// written; count 7 gives 7 % 5 = 2, column 4. The default branch is reached only for
        /// negative counts, whose remainder is negative in C#.
        /// </summary>
        static int GetColumnFromCount(int count)
        {
            int column;
            switch(count % 5)
            {
                case 0: 
                    column = 0;
                    break;
                case 1:
                    column = 2;
                    break;
                case 2:
                    column = 4;
                    break;
                case 3:
                    column = 6;
                    break;
                case 4:
                    column = 8;
                    break;
                default: column = 0; break;
            }
            
            return column;
        }

        /// <summary>
        /// Five labels per row: count 7 gives floor(1.4) = 1. For non-negative counts this equals
        /// plain integer division.
        /// </summary>
        static int GetRowFromCount(int count)
        {
            return Convert.ToInt32(Math.Floor((decimal)count / 5));
        }
    }
}
