// Stand-in for the maker's string-table internals compiled into the product under obfuscated names:
// ygfxxn (the lookup every hidden string goes through) and ygfxxx (the decoder of the embedded
// table). Written from the callers, not from any published code. The string table stays hidden:
// ygfxxn is the same lookup as StringTable.Get, and ygfxxx decodes nothing, so every lookup fails
// at run time.
using System.IO;

namespace ZalvoRo.Extensions
{
    /// <summary>
    /// The compiled-in name of StringTable.Get; it hands each lookup on unchanged.
    /// </summary>
    internal static class ygfxxn
    {
        public static string ukmwgd(int lwuhnw) => StringTable.Get(lwuhnw);
    }

    /// <summary>
    /// The decoder of the embedded string table and of embedded assemblies. The table is not in the
    /// tree and is not to be decoded, so this reads nothing from the source and gives back an empty
    /// stream: StringTable then holds no entries and every lookup throws KeyNotFoundException.
    /// </summary>
    internal static class ygfxxx
    {
        public static MemoryStream ukmwjg(Stream lwuhnw) => new MemoryStream();
    }
}
