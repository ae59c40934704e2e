using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace ZalvoRo.Extensions;

internal static class ObjectExtensions
{
    /// <summary>
    /// Creates a deep copy of a serializable object.
    /// </summary>
    internal static T DeepClone<T>(this T source)
    {
        // The type check runs before the null check, so a null of a non-serializable T still
        // throws. Only the static type T is checked.
        if (!typeof(T).IsSerializable)
            throw new ArgumentException("The type must be serializable.", nameof(source));

        if (source is null)
            return default;

        using (var stream = new MemoryStream())
        {
            IFormatter formatter = new BinaryFormatter();
            formatter.Serialize(stream, source);
            // Rewinds so that Deserialize reads from the start of what was just written.
            stream.Seek(0, SeekOrigin.Begin);
            return (T)formatter.Deserialize(stream);
        }
    }
}
