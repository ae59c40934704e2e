/*
 * Reduces the seed modulo 51067 and passes it to KeyCheckStep6. Seeds under 86 are XORed,
 * formatted and possibly rejected first.
 */
using System;
using System.Linq;
using ObmerenSoftware.Exceptions;
using ZalvoRo.Models;

namespace ZalvoRo.Extensions
{
  internal static class KeyCheckStep5
  {
    internal static bool Run(ulong seed, string key, ygfxmk product)
    {
      seed %= 51067UL;
      if ((Decimal) seed < new Decimal(86))
      {
        if ((long) (seed % 76UL) < 174L)
          seed ^= 6283UL;
        string str = (seed % 74068UL).ToString(ygfxxn.ukmwgd(5822));
        if ((str + ygfxxn.ukmwgd(5818)).ToArray<char>().Count<char>() < 3)
          return false;
      }
      return KeyCheckStep6.Run(seed, key, product);
    }
  }
}
