/*
 * Holds a Word package as an in-memory byte array. CreateNew builds an empty document with a body,
 * and Load reads a file and turns it into a Container through WordDocumentProcessor. Save reopens
 * the held bytes, writes a container's content and styles into them, and keeps the result. SaveAs
 * writes the held bytes to disk. Save and SaveAs expect CreateNew or Load to have filled
 * documentBytes first.
 */
using System.IO;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using ZalvoRo.Models;
using ZalvoRo.Models.Abstract;

namespace ZalvoRo.Extensions;

/// <summary>
/// The extractor WordDocument talks to: it creates, loads and saves the document package.
/// </summary>
internal interface DocumentHandlerBase
{
    void CreateNew();
    ParentElement Load(string path);
    void Save(Container container);
    void SaveAs(string path);
}

internal class DocumentHandler : DocumentHandlerBase
{
    /// <summary>
    /// This handler's own package: CreateNew, Load and Save each replace the bytes, so the last of
    /// them to run owns them.
    /// </summary>
    private byte[] documentBytes;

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
            // The bytes are read only after the package is disposed, because disposing is what
            // flushes its parts into the stream.
            documentBytes = stream.ToArray();
        }
    }

    public ParentElement Load(string path)
    {
        documentPath = path;
        Container container = new Container();
        using MemoryStream memoryStream = new MemoryStream();
        // The file's bytes are copied into an expandable MemoryStream, so the package opens
        // editable without touching the file on disk.
        byte[] buffer = File.ReadAllBytes(path);
        memoryStream.Write(buffer, 0, buffer.Length);
        memoryStream.Position = 0L;
        using (WordprocessingDocument wordprocessingDocument = WordprocessingDocument.Open(memoryStream, isEditable: true))
        {
            mainDocumentPart = wordprocessingDocument.MainDocumentPart;
            // The as-cast yields null if Process returns a ParentElement that is not a Container.
            container = new WordDocumentProcessor(wordprocessingDocument).Process() as Container;
        }
        memoryStream.Position = 0L;
        // The bytes are taken after disposal, so any edits made while the package was open are
        // kept.
        documentBytes = memoryStream.ToArray();
        return container;
    }

    public void Save(Container container)
    {
        using MemoryStream memoryStream = new MemoryStream();
        memoryStream.Write(documentBytes, 0, documentBytes.Length);
        using (WordprocessingDocument wordprocessingDocument = WordprocessingDocument.Open(memoryStream, true))
        {
            MainDocumentPart mainDocumentPart = wordprocessingDocument.MainDocumentPart;
            // The writer instance is not kept, so all its effect on the package comes from its
            // constructor.
            new DocumentContentWriter(wordprocessingDocument, container);
            // The container's styles and defaults go to the styles part.
            container.SaveStyle(wordprocessingDocument);
            mainDocumentPart.Document.Save();
        }
        documentBytes = memoryStream.ToArray();
    }

    public void SaveAs(string path)
    {
        // This writes whichever bytes CreateNew, Load or Save produced last.
        File.WriteAllBytes(path, documentBytes);
    }
}
