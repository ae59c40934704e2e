/*
 * Ends the seed chain: after mixing in the current millisecond, it returns true while the static
 * shortcutTaken flag is set, and otherwise returns LicenseValidator.PassesFinalCheck for the key
 * and product.
 */
using System;
using ObmerenSoftware.Exceptions;
using ZalvoRo.Models;

namespace ZalvoRo.Extensions
{
  internal static class KeyCheckFinal
  {
    internal static bool shortcutTaken;

    internal static bool Run(ulong seed, string key, ygfxmk product)
    {
      // Millisecond ranges from 0 to 999, so one incoming seed can build different strings on
      // different calls.
      seed += (ulong) DateTime.Now.Millisecond;
      string input = seed.ToString() + string.Format(ygfxxn.ukmwgd(6126), (object) key, (object) seed.GetHashCode());
      if (!KeyCheckFinal.shortcutTaken)
        KeyCheckFinal.shortcutTaken = input == seed.ToString(ygfxxn.ukmwgd(6138));
      if (KeyCheckFinal.shortcutTaken)
      {
        string suffix = string.Format(ygfxxn.ukmwgd(6136), (object) seed.GetHashCode());
        suffix.Substring(0, suffix.Length - 1);
        return true;
      }
      return LicenseValidator.PassesFinalCheck(key, product);
    }
  }
}
