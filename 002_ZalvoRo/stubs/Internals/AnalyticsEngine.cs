// Stand-in for the maker's analytics engine that bkfyhs.cs (License, WordDocument) calls. Written
// from those calls, not from any published code; only the members called. A plain stand-in: it
// keeps the settings and records the registrations and method calls in memory, and opens no
// connection whatever AllowNetworkConnections says.
using System.Collections.Generic;
using System.Reflection;

namespace ZalvoRo.Extensions
{
    internal static class AnalyticsEngine
    {
        /// <summary>
        /// One lock guards both collections, since calls can come from several threads.
        /// </summary>
        private static readonly object syncRoot = new object();
        private static readonly List<string> registeredProducts = new List<string>();
        private static readonly Dictionary<string, int> methodCalls = new Dictionary<string, int>();

        public static decimal MinimumHttpPollingIntervalSeconds { get; set; }

        public static decimal MinimumHttpPollingIntervalSecondsWhenNoNetwork { get; set; }

        public static bool AllowNetworkConnections { get; set; } = true;

        /// <summary>
        /// Records the product the calls are made for; the key is not kept.
        /// </summary>
        public static void RegisterProduct(string licenseKey, ygfxmk product)
        {
            lock (syncRoot)
            {
                // A null product records a null entry instead of throwing. The key is dropped.
                registeredProducts.Add(product?.wmhxsy);
            }
        }

        /// <summary>
        /// Counts the call under its declaring type and method name.
        /// </summary>
        public static void LogMethodCall(MethodBase method)
        {
            // Example: WordDocument.Save gives "ZalvoRo.WordDocument.Save". A null method gives
            // "." because null parts concatenate as empty text.
            string key = method?.DeclaringType?.FullName + "." + method?.Name;
            lock (syncRoot)
            {
                // For a new key, TryGetValue leaves count at 0, so the first call stores 1.
                methodCalls.TryGetValue(key, out int count);
                methodCalls[key] = count + 1;
            }
        }
    }
}
