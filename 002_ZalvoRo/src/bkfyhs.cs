using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Xml.Serialization;
using ZalvoRo.Models.Abstract.Interfaces;
using ObmerenSoftware.Drawing;
using Microsoft.Extensions.DependencyInjection;
using ZalvoRo.Extensions;
using ZalvoRo;
using ZalvoRo.Models;
using ZalvoRo.Models.Abstract;
using ZalvoRo.Models.Initiate;
using ObmerenSoftware.Exceptions;

namespace ZalvoRo
{
    /// <summary>
    /// Static entry point for the licence key and analytics registration; every save checks the
    /// licence through this class.
    /// </summary>
    public static class License
    {
        public static bool IsLicensed
        {
            get
            {
                // The validation message is logged only when the check fails; a valid key logs
                // nothing.
                var result = LicenseValidator.IsValidLicense(new WordProductInfo(), LicenseKey, out var msg);
                if (!result)
                {
                    ObmerenSoftware.Logger.Log(msg, ConsoleColor.DarkYellow);
                }
                return result;
            }
        }

        /// <summary>
        /// Reading this getter can have side effects, so BusinessLogic's use of it on every save
        /// may be the first call that registers analytics.
        /// </summary>
        public static string LicenseKey
        {
            get
            {
                // Null and empty are treated alike: either counts as "no key set yet".
                if (LicenseValidator.LicenseKey == null || LicenseValidator.LicenseKey == "")
                {
                    // With no key set, analytics registers with the configured key, or with an
                    // empty string when none is configured.
                    ZalvoRoLicenseCore(LicenseValidator.GetLicenseKey(new WordProductInfo()) ?? "");
                }

                return LicenseValidator.LicenseKey;
            }
            set
            {
                // The key is stored before registration, so LicenseKey holds the new value
                // even when registration has already happened.
                LicenseValidator.LicenseKey = value;
                // A null value is passed on as an empty string.
                ZalvoRoLicenseCore(value ?? "");
            }
        }
        /// <summary>
        /// Checks any key without storing it and without logging the validation message.
        /// </summary>
        public static bool IsValidLicense(string licenseKey)
        {
            return LicenseValidator.IsValidLicense(new WordProductInfo(), licenseKey, out var _);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        internal static void SetLicensed(bool value)
        {
            LicenseValidator.ForceUnlicensed = !value;

        }
        private static object _lock = new object();
        private static bool _executed = false;

        /// <summary>
        /// Runs before any License member is used, so the polling limits are in place before
        /// analytics is first registered.
        /// </summary>
        static License()
        {
            // Polling intervals in seconds: 300 is five minutes; 3600 is one hour when there is no
            // network.
            AnalyticsEngine.MinimumHttpPollingIntervalSeconds = 300m;
            AnalyticsEngine.MinimumHttpPollingIntervalSecondsWhenNoNetwork = 3600m;
        }

        /// <summary>
        /// Disable app analytics, which is used to understand app usage patterns.
        /// </summary>
        public static void DisableAppAnalytics()
        {
            // This only turns off network connections; it does not undo a registration already
            // made.
            AnalyticsEngine.AllowNetworkConnections = false;
        }


        /// <summary>
        /// After the first call sets _executed, later calls return at once, so a key set later does
        /// not register analytics again.
        /// </summary>
        private static void ZalvoRoLicenseCore(string licenseKey)
        {
            if (_executed)
            {
                return;
            }
            lock (_lock)
            {
                _executed = true;
                AnalyticsEngine.RegisterProduct(licenseKey, new WordProductInfo());
            }
        }

    }



    //Initiate IOC
    public class StartUp
    {
        public void ConfigureServices(IServiceCollection services)
        {
            // The WordDocument constructors create DocumentHandler directly, so this
            // registration does not affect them.
            services.AddScoped<DocumentHandlerBase, DocumentHandler>();
        }
    }

    /// <summary>
    /// A document that displays text, images, charts, shapes, and tables.
    /// </summary>
    public class WordDocument : ObmerenSoftware.IDocumentPageContainer, IElementContainer, ITextContainer, IDrawContainer
    {
        private readonly DocumentHandlerBase _wordExtractor;
        private readonly MemoryStream _loadStream = new MemoryStream();
        private Container _container;
        private readonly string _path = string.Empty;
        /// <summary>
        /// Field initializers run before the constructor body; the constructors that take arguments
        /// replace this logger with their own tag.
        /// </summary>
        private InitLogger initLogger = new InitLogger("WSE.WD.3.0.11");

        /// <summary>
        /// Create a new instance of Word Document.
        /// </summary>
        public WordDocument()
        {
            _container = new Container();
            _wordExtractor = new DocumentHandler();
            _wordExtractor.CreateNew();
        }

        /// <summary>
        /// The parameterless and child-element constructors leave _path empty, so Save() without a
        /// path always throws for these documents.
        /// </summary>
        public WordDocument(params ContentElement[] children)
        {
            _path = string.Empty;
            initLogger = new InitLogger("WSE.WD.2.1.12");
            _container = new Container(children);
            _wordExtractor = new DocumentHandler();
            _wordExtractor.CreateNew();
        }

        /// <summary>
        /// Create Word Document by path of existing document.
        /// </summary>
        /// <param name="filePath"></param>
        public WordDocument(string filePath)
        {
            _path = string.Empty;
            initLogger = new InitLogger("WSE.WD.2.0.9");
            _wordExtractor = new DocumentHandler();
            var doc = _wordExtractor.Load(filePath);
            // _path is set only after Load returns, so a failed load never leaves a path
            // behind.
            _path = filePath;
            var loaded = (Container)doc;
            _container = new Container(doc.Children?.ToArray() ?? new ContentElement[0])
            {
                // The styles and defaults the reader loaded stay with the document.
                BuiltInStyles = loaded.BuiltInStyles, TextsDefaultStyle = loaded.TextsDefaultStyle, ParagraphsDefaultStyle = loaded.ParagraphsDefaultStyle
            };
        }
        /// <summary>
        /// All paragraphs in the document.
        /// </summary>
        public List<Paragraph> Paragraphs => _container.ExtractElements<Paragraph>();
        /// <summary>
        /// All tables in the document.
        /// </summary>
        public List<Table> Tables => _container.ExtractElements<Table>();
        /// <summary>
        /// All charts in the document.
        /// </summary>
        public List<Chart> Charts => _container.ExtractElements<Chart>();
        /// <summary>
        /// Page-based access is not supported, and these interface members throw.
        /// </summary>
        int ObmerenSoftware.IDocumentPageContainer.PageCount => throw new NotSupportedException();

        /// <summary>
        /// All multi-level bullet or numbered lists in the document.
        /// </summary>
        public List<MultiLevelTextList> MultiLevelTextLists => _container.ExtractElements<MultiLevelTextList>();

        /// <summary>
        /// All texts in the document.
        /// </summary>
        public List<Text> Texts => _container.ExtractElements<Text>();

        /// <summary>
        /// All images in the document.
        /// </summary>
        public List<Image> Images => _container.ExtractElements<Image>();

        /// <summary>
        /// All shapes in the document.
        /// </summary>
        public List<Shape> Shapes => _container.ExtractElements<Shape>();

        /// <summary>
        /// Add a text run in to the document, if there aren't any paragraph existing, text will be added as a cms element.
        /// </summary>
        /// <param name="textRun"></param>
        /// <returns></returns>
        public Text AddText(Text textRun)
        {
            // Each Paragraphs access extracts a new list, so adding to that list does not change
            // the document; the text goes into the last paragraph returned.
            if (Paragraphs.Count > 0)
            {
                Paragraphs.Last().AddText(textRun);
            }
            else
            {
                _container.AddChild(textRun);
            }
            return textRun;
        }

        public Text AddText(string text)
        {
            return AddText(new Text(text));
        }

        /// <summary>
        /// Create a new paragraph in the document.
        /// </summary>
        /// <param name="paragraph"></param>
        /// <returns></returns> 
        public Paragraph AddParagraph(Paragraph paragraph)
        {
            _container.AddChild(paragraph);
            return paragraph;
        }

        /// <summary>
        /// Create a new table in the document.
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns> 
        public Table AddTable(Table table)
        {
            _container.AddChild(table);
            return table;
        }
        /// <summary>
        /// Create a new shape in the document, if there aren't any paragraph exists, shape will be added as a cms element.
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public Shape AddShape(Shape shape)
        {
            if (Paragraphs.Count > 0)
            {
                Paragraphs.Last().AddShape(shape);
            }
            else
            {
                _container.AddChild(shape);
            }
            return shape;
        }
        /// <summary>
        /// Create a new multiLevelTextList to the document.
        /// </summary>
        /// <param name="multiLevelTextList"></param>
        /// <returns></returns>
        public MultiLevelTextList AddMultiLevelTextList(MultiLevelTextList multiLevelTextList)
        {
            _container.AddChild(multiLevelTextList);
            return multiLevelTextList;
        }
        /// <summary>
        /// Create a new Image to the document, if there aren't any paragraph existing, image will be added as a cms element.
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public Image AddImage(Image image)
        {
            if (Paragraphs.Count > 0)
            {
                Paragraphs.Last().AddChild(image);
            }
            else
            {
                _container.AddChild(image);
            }
            return image;
        }
        /// <summary>
        /// Create a new image to the document from image stream.
        /// </summary>
        /// <param name="imageStream"></param>
        /// <returns></returns>
        public Image AddImage(Stream imageStream)
        {
            return AddImage(new Image(imageStream));
        }
        /// <summary>
        /// Create a new Image to the document from image path.
        /// </summary>
        /// <param name="imagePath"></param>
        /// <returns></returns>
        public Image AddImage(string imagePath)
        {
            return AddImage(new Image(imagePath));
        }
        /// <summary>
        /// Create a new image to the document from anyBitmap.
        /// </summary>
        /// <param name="anyBitmap"></param>
        /// <returns></returns>
        public Image AddImage(AnyBitmap anyBitmap)
        {
            return AddImage(new Image(anyBitmap));
        }

        /// <summary>
        /// Create new section to separate previous with new content
        /// </summary>
        public void AddSection()
        {
            var section = new DocumentSection();
            _container.AddChild(section);
        }

        ///<summary>
        ///  to separate previous with new content using passed DocumentSection
        ///</summary>
        public void AddSection(DocumentSection documentSection)
        {
            _container.AddChild(documentSection);
        }

        /// <summary>
        /// This demonstrates how to log the XML tree of the container nodes. This log is helpful for objects reading and manipulation.
        /// </summary>
        public void LogObjectTree()
        {
            _container.LogObjectTree();
        }

        /// <summary>
        /// Save current document.
        /// </summary>
        public void Save()
        {
            // The licence check runs before anything is written, so an unlicensed save never
            // reaches the extractor.
            AnalyticsEngine.LogMethodCall(MethodBase.GetCurrentMethod());
            BusinessLogic();
            this.ToXmlDocument();
            // The container is pushed into the extractor before the path is checked, so this step
            // has already run by the time a missing file throws.
            _wordExtractor.Save(_container);
            // Save() only overwrites a file that already exists at the path the document was
            // loaded from.
            if (!string.IsNullOrEmpty(_path) && File.Exists(_path))
            {
                _wordExtractor.SaveAs(_path);
            }
            else
            {
                throw new Exception("SaveFileUsingDocumentObjectModelSdk method required a valid _path of word document.");
            }
        }

        /// <summary>
        /// Save document to the path.
        /// </summary>
        /// <param name="filePath"></param>
        public void Save(string filePath)
        {
            AnalyticsEngine.LogMethodCall(MethodBase.GetCurrentMethod());

            BusinessLogic();
            _wordExtractor.Save(_container);
            // A null or empty path throws only after the licence check and the container push.
            if (!string.IsNullOrEmpty(filePath))
            {
                _wordExtractor.SaveAs(filePath);
            }
            else
            {
                throw new Exception("Please provide valid file path");
            }
        }

        /// <summary>
        /// Save document to the path.
        /// </summary>
        /// <param name="filePath"></param>
        public void SaveAs(string filePath)
        {
            AnalyticsEngine.LogMethodCall(MethodBase.GetCurrentMethod());

            BusinessLogic();
            _wordExtractor.Save(_container);
            // Unlike Save(filePath), this passes the path on without any check.
            _wordExtractor.SaveAs(filePath);
        }

        /// <summary>
        /// Once IssueDetected is set, every save throws here without validating the key again.
        /// </summary>
        private static void BusinessLogic()
        {
            if (LicenseState.IssueDetected)
            {
                //throw LicenseException if there are any issue.
                throw new ObmerenSoftware.Exceptions.LicensingException($"No valid license found for {typeof(WordDocument).Assembly.GetName()}. Please visit https://ironsoftware.com/csharp/word/licensing/ for more information");
            }

            try
            {
                // Any exception other than LicensingException propagates unchanged.
                LicenseValidator.EnsureLicensed(new WordProductInfo(), License.LicenseKey);
            }
            catch (ObmerenSoftware.Exceptions.LicensingException lex)
            {



                // A failed validation is ignored while a development environment is detected, so the save goes ahead.
                if (LicenseValidator.DevelopmentEnvironmentDetected())
                {
                    return;
                }

                //else throw for all other unhandled

                throw new ObmerenSoftware.Exceptions.LicensingException(lex.Message);
            }
        }

        string ObmerenSoftware.IDocumentPageContainer.ExtractTextFromPage(int pageIndex)
        {
            throw new NotSupportedException();
        }

        string ObmerenSoftware.IDocumentPageContainer.ExtractTextFromPages(IEnumerable<int> pageIndexes)
        {
            throw new NotSupportedException();
        }

        public void AddChild(params ContentElement[] children)
        {
            _container.AddChild(children);
        }
    }
}
