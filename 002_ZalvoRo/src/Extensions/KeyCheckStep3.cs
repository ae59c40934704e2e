/*
 * Reduces the seed modulo 27103 and passes it to KeyCheckStep4. Seeds under 40 are first XORed,
 * formatted and checked for length.
 */
using System;
using System.Linq;
using ObmerenSoftware.Exceptions;
using ZalvoRo.Models;

namespace ZalvoRo.Extensions
{
  internal static class KeyCheckStep3
  {
    internal static bool Run(ulong seed, string key, ygfxmk product)
    {
      seed %= 27103UL;
      if ((Decimal) seed < new Decimal(40))
      {
        if ((long) (seed % 127UL) < 50L)
          seed ^= 60610UL;
        string str = (seed % 119450UL).ToString(ygfxxn.ukmwgd(5882));
        if ((str + ygfxxn.ukmwgd(5830)).ToArray<char>().Count<char>() < 3)
          return false;
      }
      return KeyCheckStep4.Run(seed, key, product);
    }
  }
}
