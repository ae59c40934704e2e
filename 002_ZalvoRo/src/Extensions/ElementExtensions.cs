using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using DocumentFormat.OpenXml;

namespace ZalvoRo.Extensions
{
    /// <summary>
    /// Extension helpers that turn XML and Open XML elements into typed objects.
    /// </summary>
    internal static class ElementExtensions
    {
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<Type, XmlSerializer> formSerializers = new System.Collections.Concurrent.ConcurrentDictionary<Type, XmlSerializer>();

        /// <summary>
        /// Reads the element's outer XML as T, so the element name must match T's XML root name.
        /// Any failure reaches the caller as a plain Exception, with the original as
        /// InnerException.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public static T DeserializeAs<T>(this XmlElement element) =>
            ((Func<T>)(() =>
            {
                try
                {
                    var serializer = new XmlSerializer(typeof(T));
                    using (var reader = new StringReader(element.OuterXml))
                    {
                        var instance = Activator.CreateInstance(typeof(T));
                        return (T)serializer.Deserialize(reader);
                    }
                }
                catch (Exception e)
                {
                    throw new Exception(e.Message, e);
                }
            }))();

        [System.Diagnostics.DebuggerStepThrough]
        public static T DeserializeFormAs<T>(this XmlElement element) =>
            ((Func<T>)(() =>
            {
                try
                {
                    // The root name is fixed to Form, so the element must be named Form whatever T
                    // is called. One serializer per type is kept, as this overload is not cached.
                    var serializer = formSerializers.GetOrAdd(typeof(T), type => new XmlSerializer(type, new XmlRootAttribute("Form")));
                    using (var reader = new StringReader(element.OuterXml))
                    {
                        var instance = Activator.CreateInstance(typeof(T));
                        return (T)serializer.Deserialize(reader);
                    }
                }
                catch (Exception e)
                {
                    throw new Exception(e.Message, e);
                }
            }))();

        /// <summary>
        /// Builds a new T and deep-clones each child into it. Attributes of the source element are
        /// not carried over. T needs a public parameterless constructor.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        public static T ConvertTo<T>(this OpenXmlElement element) where T : OpenXmlElement =>
            ((Func<T>)(() =>
            {
                var result = (T)Activator.CreateInstance(typeof(T));
                element.GetType().GetProperties();

                // Clone and append each child element to the new element
                foreach (var child in element.ChildElements.Select(childElement => childElement.CloneNode(true)))
                {
                    result.AppendChild(child);
                }

                return result;
            }))();
    }
}
