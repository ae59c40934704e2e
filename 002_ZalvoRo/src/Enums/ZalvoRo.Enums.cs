// The product's form-field kind enum (ygfxll) in the product's namespace ZalvoRo.Enums, both used
// by the product and missing from the tree (FormField.cs, ygfxxk.cs). Written from those callers,
// not from any published code. No caller names a kind, so none is listed: a FormField's Kind
// stays at its default.
namespace ZalvoRo.Enums
{
    /// <summary>
    /// The enum has no members, so a FormField's Kind keeps the default value 0.
    /// </summary>
    internal enum ygfxll
    {
    }
}
