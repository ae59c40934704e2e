using System;

namespace ZalvoRo.Models.Exceptions;

/// <summary>
/// Exception thrown when an image cannot be loaded from the specified source.
/// </summary>
public class ImageLoadException : Exception
{
    /// <summary>
    /// Sole constructor, so every throw must supply both message and inner-exception arguments.
    /// </summary>
    public ImageLoadException( string message, Exception innerException ) : base( message, innerException ) { }
}
