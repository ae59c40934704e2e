/*
 * Extension helpers that copy style edits held in a Container into the styles part of a Word
 * package, plus small builders for style lookup and list numbering. SaveStyle is the entry point.
 * It splits the container's built-in styles by status and makes sure the document has a styles
 * part, creating an empty one through AddStyleDefinitionsPart when it is absent. It then appends
 * new styles, applies updates to styles found through GetStyle, replaces the document defaults
 * when either default style is not NoChange, and finally saves the styles root. Each step catches
 * and logs its own exceptions, so one failing style does not stop the rest.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using ZalvoRo.Models;
using ZalvoRo.Models.Enums;
using System;
using System.Linq;
using System.Text;
using Style = DocumentFormat.OpenXml.Wordprocessing.Style;
using StyleValues = DocumentFormat.OpenXml.Wordprocessing.StyleValues;

namespace ZalvoRo.Extensions
{
    static internal class LlmApiProviderExtensions
    {
        /// <summary>
        /// 书写所有StyleDefinitionsPart对象内容到写入到Word文档之中
        /// </summary>
        /// <param name="defaultStyle"></param>
        /// <param name="wordDoc"></param>
        public static void SaveStyle(this Container defaultStyle, WordprocessingDocument wordDoc)
        {
            // if Container is null or document is null
            if (defaultStyle is null || defaultStyle.BuiltInStyles is null || wordDoc is null)
            {
                // Without a container, its style list or a document there is nothing to write, so
                // the call returns quietly.
                return;
            }

            // Styles are split by status once up front; styles with any other status, such as
            // NoChange, are never written.
            var newStyleList = defaultStyle.BuiltInStyles.Where(p => p.Status == ElementStatus.New).ToList();
            var modifyList = defaultStyle.BuiltInStyles.Where(p => p.Status == ElementStatus.Updated).ToList();


            // MainDocumentPart is assumed to exist; only the styles part may be missing.
            StyleDefinitionsPart? styles = wordDoc.MainDocumentPart!.StyleDefinitionsPart;

            // if there is no StyleDefinitionsPart, create a new one
            if (styles is null)
            {
                styles = AddStyleDefinitionsPart(wordDoc);
            }

            // create new style and add
            foreach (var style in newStyleList)
            {
                // A new style whose id already exists in the part is skipped, so saving twice does
                // not add duplicates.
                if (styles.HasStyle(style.StyleId)) continue;
                
                try
                {
                    var documentStyle = style.ToOpenXmlStyle();
                    // add a new style into the document
                    if (documentStyle is not null)
                    { 
                        // A null conversion result is ignored rather than appended.
                        styles!.Styles!.Append(documentStyle);
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one style is logged and the loop moves on to the next.
                    ObmerenSoftware.Logger.Log(ex, ConsoleColor.DarkRed);
                }
            }

            // modify style and add
            foreach (var docStyle in modifyList)
            {
                try
                {
                    // GetStyle matches paragraph styles only, so an updated style of another type,
                    // or an id not in the part, finds no match; any exception from these two calls
                    // is logged and the next style is tried.
                    var documentStyle = styles!.GetStyle(docStyle.StyleId);
                    documentStyle.ApplyStyle(docStyle);
                }
                catch (Exception ex)
                {
                    ObmerenSoftware.Logger.Log(ex, ConsoleColor.DarkRed);
                }
            }

            // set the document defaults, when one of them is new; loaded ones (NoChange) are left as they are
            if ((defaultStyle.TextsDefaultStyle is not null && defaultStyle.TextsDefaultStyle.Status != ElementStatus.NoChange)
                || (defaultStyle.ParagraphsDefaultStyle is not null && defaultStyle.ParagraphsDefaultStyle.Status != ElementStatus.NoChange))
            {
                try
                {
                    // The whole DocDefaults element is replaced from the container, even when only
                    // one of the two default styles changed.
                    styles!.Styles!.DocDefaults = defaultStyle.ToDocDefaults();
                }
                catch (Exception ex)
                {
                    ObmerenSoftware.Logger.Log(ex, ConsoleColor.DarkRed);
                }
            }

            try
            {
                // Writes the edited styles tree back to the part; a save failure is logged, not
                // rethrown, so the caller gets no signal.
                styles!.RootElement!.Save();
            }
            catch (Exception ex)
            {
                ObmerenSoftware.Logger.Log(ex, ConsoleColor.DarkRed);
            }
        }

        /// <summary>
        /// 获取StyleDefinitionsPart对象中指定StyleId的Style对象
        /// </summary>
        /// <param name="styles"> StyleDefinitionsPart对象 </param>
        /// <param name="id"> Style对象的Id </param>
        /// <returns></returns>
        public static Style GetStyle(this StyleDefinitionsPart styles, string id) => styles.Styles!.Elements<Style>().Where(p => p.StyleId == id && p.Type == StyleValues.Paragraph).FirstOrDefault()!;

        /// <summary>
        /// 获取StyleDefinitionsPart对象中指定StyleName的StyleId
        /// </summary>
        /// <param name="document"></param>
        /// <param name="styleName"></param>
        /// <returns></returns>
        public static string GetStyleId(WordprocessingDocument document, string styleName) => (string)document.MainDocumentPart!.StyleDefinitionsPart!.Styles!.Descendants<StyleName>().Where(p=>p!.Val!.Value.Equals(styleName) && (StyleValues)((Style)p.Parent!).Type! == StyleValues.Paragraph).Select(p=>((Style)p.Parent!).StyleId!).FirstOrDefault()!;


        /// <summary>
        /// 增加一个StyleDefinitionsPart对象到Word文档之中
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public static StyleDefinitionsPart AddStyleDefinitionsPart(this WordprocessingDocument document)
        {
            StyleDefinitionsPart styles = document.MainDocumentPart!.AddNewPart<StyleDefinitionsPart>();
            // Writes an empty Styles root into the new part, so SaveStyle can append to
            // styles.Styles right after creating it.
            new Styles().Save(styles);
            return styles;
        }


        /// <summary>
        /// 验证style是否相同,若相同返回true
        /// </summary>
        /// <param name="runProperty1"></param>
        /// <param name="runProperty2"></param>
        /// <returns></returns>
        private static bool Verification(StyleRunProperties runProperty1, StyleRunProperties runProperty2)
        {
            // Two null property sets count as equal, while exactly one null counts as different.
            if (runProperty1 is null && runProperty2 is null) { return true; }
            if (runProperty1 is null || runProperty2 is null) { return false; }

            // Bold, italic, underline, size, ASCII font and colour are compared only when both
            // sides set them; if one side has Bold and the other has none, the check is skipped
            // and the styles can still match.
            if (runProperty1.Bold is not null && runProperty2.Bold is not null && runProperty1.Bold.Val != runProperty2.Bold.Val) { return false; }

            if (runProperty1.Italic is not null && runProperty2.Italic is not null && runProperty1.Italic.Val != runProperty2.Italic.Val) { return false; }

            if (runProperty1.Underline is not null && runProperty2.Underline is not null && runProperty1.Underline.Val != runProperty2.Underline.Val) { return false; }

            if (runProperty1.FontSize is not null && runProperty2.FontSize is not null && runProperty1.FontSize.Val != runProperty2.FontSize.Val) { return false; }

            if (runProperty1.RunFonts is not null && runProperty2.RunFonts is not null && runProperty1.RunFonts.Ascii != runProperty2.RunFonts.Ascii) { return false; }

            if (runProperty1.Color is not null && runProperty2.Color is not null && runProperty1.Color.Val != runProperty2.Color.Val) { return false; }

            // Vertical alignment is compared as text, absence included, so superscript on one side
            // against nothing on the other returns false.
            if (runProperty1.VerticalTextAlignment?.Val?.ToString() != runProperty2.VerticalTextAlignment?.Val?.ToString()) { return false; }

            // Strike counts by presence only; its value is not compared.
            if ((runProperty1.Strike is null) != (runProperty2.Strike is null)) { return false; }
            return true;
        }




        /// <summary>
        /// 添加一个nunbering xml 模块
        /// </summary>
        /// <param name="numLevel"> paragraph list level </param>
        /// <param name="numId"> the order number of numId in the list</param>
        /// <returns> a numbering properties object </returns>
        public static NumberingProperties CreateNumbering(int numLevel, int numId)
        {
            // Builds the numPr element that ties a paragraph to a list level and numbering
            // instance.
            NumberingProperties numberingProperties = new NumberingProperties();

            var numLevelReference = new NumberingLevelReference()
            {
                Val = numLevel
            };

            var numberingId = new NumberingId()
            {
                Val = numId
            };

            // The level reference goes in before the id because the WordprocessingML schema orders
            // ilvl ahead of numId inside numPr; for numLevel 0 and numId 3 the result holds ilvl
            // 0, then numId 3.
            numberingProperties.Append(numLevelReference);
            numberingProperties.Append(numberingId);
            return numberingProperties;
        }
    }
}
