using System;
using System.Linq;
using System.Reflection;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using Xunit;
using ZalvoRo.Extensions;
using ZalvoRo.Models;

namespace ZalvoRo.Tests;

/// <summary>
/// Saving as WordDocument does once its licence check has passed (the check itself stays in force),
/// and checking the result with the OpenXml validator.
/// </summary>
internal static class BehindLicenceCheck
{
    /// <summary>
    /// The two calls WordDocument.SaveAs makes after its licence check: its own extractor writes its
    /// own container into the package, then the package to the path.
    /// </summary>
    public static void SaveBehindLicenceCheck(WordDocument document, string path)
    {
        var extractor = (DocumentHandlerBase)Field(document, "_wordExtractor");
        extractor.Save((Container)Field(document, "_container"));
        extractor.SaveAs(path);
    }

    public static object Field(WordDocument document, string name) =>
        typeof(WordDocument).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(document);

    public static void AssertValid(string path)
    {
        using var package = WordprocessingDocument.Open(path, false);
        var errors = new OpenXmlValidator(FileFormatVersions.Office2019).Validate(package)
            .Select(e => $"{e.Description} at {e.Path?.XPath}: {Shorten(e.Node?.OuterXml)}")
            .ToList();
        Assert.True(errors.Count == 0, string.Join(Environment.NewLine, errors));
    }

    private static string Shorten(string xml) => xml == null || xml.Length < 300 ? xml : xml.Substring(0, 300) + "...";
}
