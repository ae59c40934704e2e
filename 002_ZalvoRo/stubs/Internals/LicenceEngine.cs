// Stand-in for the maker's licence engine, compiled into the product under obfuscated names
// (ygfxmy, ygfxwq, ygfxwo, ygfxne, ygfxws, ygfxwd, ygfxwe, ygfxwf, ygfxnf, ygfxvc, ygfxoy).
// Written from the callers (LicenseValidator.cs, ygfxxj.cs, ygfxxk.cs), not from any published
// code; only the members called. This engine refuses: it verifies no key, reads no date or
// details from a key, and detects no development environment, so no key, setting or date passes
// the licence check.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;
using ObmerenSoftware.Exceptions;

namespace ZalvoRo.Extensions
{
    /// <summary>
    /// Configuration reader: an environment variable of the given name, else a top-level entry of
    /// that name in appsettings.json beside the given assembly or in the application's base
    /// directory. Null when none holds it.
    /// </summary>
    internal class ygfxmy
    {
        public string jkpcsk(string name, Assembly assembly)
        {
            string value = Environment.GetEnvironmentVariable(name);
            if (!string.IsNullOrWhiteSpace(value))
                return value;
            var directories = new List<string>();
            if (!string.IsNullOrEmpty(assembly?.Location))
                directories.Add(Path.GetDirectoryName(assembly.Location));
            directories.Add(AppContext.BaseDirectory);
            foreach (string directory in directories)
            {
                string file = Path.Combine(directory, "appsettings.json");
                if (!File.Exists(file))
                    continue;
                JToken token = JObject.Parse(File.ReadAllText(file))[name];
                if (token != null && token.Type == JTokenType.String)
                    return (string) token;
            }
            return null;
        }
    }

    /// <summary>
    /// Environment helpers.
    /// </summary>
    internal static class ygfxwq
    {
        /// <summary>
        /// Whether a development environment is detected: this engine detects none.
        /// </summary>
        public static bool hdqldu() => false;

        /// <summary>
        /// Replaces each key of the dictionary found in the text with its value.
        /// </summary>
        public static string hdqlee(string text, Dictionary<string, string> replacements)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            foreach (var replacement in replacements)
            {
                if (!string.IsNullOrEmpty(replacement.Key))
                    text = text.Replace(replacement.Key, replacement.Value);
            }
            return text;
        }

        /// <summary>
        /// The separator that starts a query appended to the URL: "&amp;" when it already has a
        /// query, else "?".
        /// </summary>
        public static string hdqlef(string url) => url != null && url.Contains("?") ? "&" : "?";
    }

    /// <summary>
    /// A licence key as read for a product. No key's contents can be read by this engine.
    /// </summary>
    internal class ygfxwo
    {
        private readonly string key;
        private readonly ygfxmk product;

        public ygfxwo(string key, ygfxmk product)
        {
            this.key = key;
            this.product = product;
        }

        public ygfxmk Product => product;

        /// <summary>The date carried by a key: none can be read.</summary>
        public static DateTime? plglcn(string key) => null;

        /// <summary>The licence details carried by the key: none can be read.</summary>
        public string plglco() => null;
    }

    /// <summary>
    /// The key verifier: every check fails.
    /// </summary>
    internal class ygfxne
    {
        private readonly ygfxwo keyData;

        public ygfxne(ygfxwo keyData)
        {
            this.keyData = keyData;
        }

        public bool hfdssr(out string message) => Refuse(out message);

        public bool hfdsss(out string message) => Refuse(out message);

        public bool hfdsst(out string message) => Refuse(out message);

        public bool hfdssu(out string message) => Refuse(out message);

        public bool hfdssv(DateTime buildDate) => false;

        public bool hfdssx(DateTime buildDate) => false;

        public bool hfdssw() => false;

        public bool hfdssy() => false;

        private bool Refuse(out string message)
        {
            message = "The license key for " + keyData.Product?.wmhxsy + " could not be verified.";
            return false;
        }
    }

    /// <summary>
    /// The outcome of a key verification.
    /// </summary>
    internal class ygfxws
    {
        public bool? igbyiw;
        public string igbyiv;
        public string igbyix;
    }

    /// <summary>
    /// Records each key processed for a product.
    /// </summary>
    internal static class ygfxwd
    {
        private static readonly List<KeyValuePair<string, string>> processed = new List<KeyValuePair<string, string>>();

        public static void acpswo(string key, ygfxmk product)
        {
            lock (processed)
            {
                processed.Add(new KeyValuePair<string, string>(product?.wmhxsy, key));
            }
        }
    }

    /// <summary>
    /// Block lists of products and keys. This engine holds none, so nothing is blocked; a key still
    /// has to pass verification, which no key does.
    /// </summary>
    internal static class ygfxwe
    {
        public static bool fqlnky(string productName, out string message)
        {
            message = null;
            return true;
        }

        public static bool fqlnkz(string key, ygfxmk product, out string message)
        {
            message = null;
            return true;
        }
    }

    /// <summary>
    /// The revocation list. This engine holds none, so no key is reported revoked.
    /// </summary>
    internal static class ygfxwf
    {
        public static bool drspnm(string key, out string format)
        {
            format = null;
            return false;
        }
    }

    /// <summary>
    /// Key acceptance: no key is accepted.
    /// </summary>
    internal static class ygfxnf
    {
        public static bool btupwt(string key, ygfxmk product, out string message)
        {
            message = "The license key was not accepted for " + product?.wmhxsy + ".";
            return false;
        }
    }

    /// <summary>
    /// Key validity for the product: no key is valid.
    /// </summary>
    internal static class ygfxvc
    {
        public static bool lviyfg(string key, ygfxmk product) => false;
    }

    /// <summary>
    /// Key verification that throws on an invalid key: no key can be verified, so it always throws.
    /// </summary>
    internal static class ygfxoy
    {
        public static void lxtpsu(string key, ygfxmk product)
        {
            throw new LicensingException(product, "The license key for " + product?.wmhxsy + " could not be verified.");
        }
    }
}
