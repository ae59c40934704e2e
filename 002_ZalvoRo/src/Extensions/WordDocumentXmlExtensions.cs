using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using ZalvoRo;

namespace ZalvoRo.Extensions
{
    internal static class WordDocumentXmlExtensions
    {
        public static XmlDocument ToXmlDocument(this WordDocument document)
        {
            try
            {
                XmlDocument objDoc = new XmlDocument();
                // With no resolver, external entities and DTDs are not fetched while loading.
                objDoc.XmlResolver = null;
                var xmlResult = document.ToXmlString();
                // ToXmlString reports failure as null, and this throw turns that null into the
                // same null result below.
                if (xmlResult == null)
                {
                    throw new Exception("Failed to serialize target list into XML object");
                }
                objDoc.LoadXml(xmlResult);
                return objDoc;
            }
            catch (Exception)
            {
                // Every failure returns null instead of throwing, so callers must handle a null
                // document.
                return null;
            }
        }

        public static string ToXmlString(this WordDocument document)
        {
            try
            {
                // XmlSerializer needs a public parameterless constructor, which WordDocument has;
                // any serializer failure returns null.
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(WordDocument));
                using StringWriter writer = new StringWriter();
                xmlSerializer.Serialize(writer, document);
                return writer.ToString();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
