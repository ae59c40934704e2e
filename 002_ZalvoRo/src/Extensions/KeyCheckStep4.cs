/*
 * Reduces the seed modulo 124265 and passes it to KeyCheckStep5. Seeds under 117 are XORed,
 * formatted and possibly rejected.
 */
using System;
using System.Linq;
using ObmerenSoftware.Exceptions;
using ZalvoRo.Models;

namespace ZalvoRo.Extensions
{
  internal static class KeyCheckStep4
  {
    internal static bool Run(ulong seed, string key, ygfxmk product)
    {
      seed %= 124265UL;
      if ((Decimal) seed < new Decimal(117))
      {
        if ((long) (seed % 175UL) < 199L)
          seed ^= 20409UL;
        string str = (seed % 51958UL).ToString(ygfxxn.ukmwgd(5845));
        if ((str + ygfxxn.ukmwgd(5848)).ToArray<char>().Count<char>() < 3)
          return false;
      }
      return KeyCheckStep5.Run(seed, key, product);
    }
  }
}
