// Stand-in for the licensing exception of the maker's shared library ObmerenSoftware, which no
// registry serves. Written from the product's calls (bkfyhs.cs, LicenseValidator.cs), not from any
// published code; only the constructors called. The two taking the product-info internal are
// internal.
using System;
using ZalvoRo.Extensions;

namespace ObmerenSoftware.Exceptions
{
    /// <summary>
    /// Thrown when no valid licence is found for a product.
    /// </summary>
    public class LicensingException : Exception
    {
        public LicensingException(string message) : base(message)
        {
        }

        internal LicensingException(ygfxmk product) : base("No valid license found for " + product?.wmhxsy + ".")
        {
        }

        internal LicensingException(ygfxmk product, string message)
            : base(string.IsNullOrWhiteSpace(message) ? "No valid license found for " + product?.wmhxsy + "." : message)
        {
        }
    }
}
