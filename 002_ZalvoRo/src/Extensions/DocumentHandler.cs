using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using ZalvoRo.Models;
using ZalvoRo.Models.Abstract;

namespace ZalvoRo.Extensions;

internal class DocumentHandler : DocumentHandlerBase
{
    /// <summary>
    /// Static, so every handler shares one document: whichever of CreateNew, Load or Save ran last
    /// owns the bytes.
    /// </summary>
    private static byte[] documentBytes;

    private MainDocumentPart mainDocumentPart;

    private static string documentPath;

    public DocumentHandler()
    {
    }

    public void CreateNew()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (WordprocessingDocument wordprocessingDocument = WordprocessingDocument.Create(stream, WordprocessingDocumentType.Document))
            {
                mainDocumentPart = wordprocessingDocument.AddMainDocumentPart();
                wordprocessingDocument.MainDocumentPart.Document = new Document();
                wordprocessingDocument.MainDocumentPart.Document.AppendChild(new Body());
                wordprocessingDocument.MainDocumentPart.Document.Save();
            }
            // Read only after the document is disposed, because disposal flushes the package into
            // the stream.
            documentBytes = stream.ToArray();
        }
    }

    public ParentElement Load(string path)
    {
        documentPath = path;
        Container container = new Container();
        using MemoryStream memoryStream = new MemoryStream();
        byte[] buffer = File.ReadAllBytes(path);
        memoryStream.Write(buffer, 0, buffer.Length);
        // Rewound so Open reads the package from its first byte.
        memoryStream.Position = 0L;
        using (WordprocessingDocument wordprocessingDocument = WordprocessingDocument.Open(memoryStream, isEditable: true))
        {
            mainDocumentPart = wordprocessingDocument.MainDocumentPart;
            container = new DocumentReader(wordprocessingDocument).Read() as Container;
        }
        memoryStream.Position = 0L;
        documentBytes = memoryStream.ToArray();
        return container;
    }

    public void Save(Container container)
    {
        using MemoryStream memoryStream = new MemoryStream();
        // Requires CreateNew or Load first, or documentBytes is null. The bytes are copied into an
        // expandable stream so the editable package can grow.
        memoryStream.Write(documentBytes, 0, documentBytes.Length);
        using (WordprocessingDocument wordprocessingDocument = WordprocessingDocument.Open(memoryStream, true))
        {
            MainDocumentPart mainDocumentPart = wordprocessingDocument.MainDocumentPart;
            new DocumentWriter(wordprocessingDocument, container);
            mainDocumentPart.Document.Save();
        }
        // Taken after disposal so the written parts are included.
        documentBytes = memoryStream.ToArray();
    }

    public void SaveAs(string path)
    {
        File.WriteAllBytes(path, documentBytes);
    }
}
