// Stand-in for the maker's product-info internal, compiled into the product under the obfuscated
// name ygfxmk, and for IProductInfo, the name the product's WordProductInfo implements. Written
// from the callers (LicenseValidator.cs, ygfxxj.cs, ygfxxk.cs, WordProductInfo.cs), not from any
// published code. IProductInfo derives from ygfxmk and answers its members from its own, so the
// two names join without renaming the callers.
using System;
using System.Reflection;

namespace ZalvoRo.Extensions
{
    /// <summary>
    /// The product every licence, usage and deployment call is made for.
    /// </summary>
    internal interface ygfxmk
    {
        /// <summary>The product's assembly (configuration lookups, version text).</summary>
        Assembly wmhxsw { get; }

        /// <summary>The product's build date, passed to the key checks.</summary>
        DateTime wmhxsx { get; }

        /// <summary>The product name: cache key, setting prefix and logged name.</summary>
        string wmhxsy { get; }

        /// <summary>Text shown in the invalid-key message.</summary>
        string wmhxta { get; }

        /// <summary>Text shown in the revoked-key message.</summary>
        string wmhxtc { get; }
    }

    /// <summary>
    /// The product-info interface under the name the product uses.
    /// </summary>
    internal interface IProductInfo : ygfxmk
    {
        Assembly ProductAssembly { get; }
        DateTime BuildTime { get; }
        string ProductName { get; }
        string ApiUrl { get; }
        string LicenseValidationUrl { get; }

        Assembly ygfxmk.wmhxsw => ProductAssembly;
        DateTime ygfxmk.wmhxsx => BuildTime;
        string ygfxmk.wmhxsy => ProductName;
        string ygfxmk.wmhxta => ApiUrl;
        string ygfxmk.wmhxtc => LicenseValidationUrl;
    }

    /// <summary>
    /// A product known only by its name (LicenseValidator.VerifyKeyByPrefix builds one from the
    /// text before a key's first dot). Nothing else is known of it, so the other members are empty.
    /// </summary>
    internal class ygfxwn : ygfxmk
    {
        private readonly string productName;

        public ygfxwn(string productName)
        {
            this.productName = productName;
        }

        public Assembly wmhxsw => null;
        public DateTime wmhxsx => default(DateTime);
        public string wmhxsy => productName;
        public string wmhxta => null;
        public string wmhxtc => null;
    }
}
