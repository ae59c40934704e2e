/*
 * Reduces the seed modulo 87609 and passes it to KeyCheckStep10. Seeds under 63 are XORed,
 * formatted and possibly rejected first.
 */
using System;
using System.Linq;
using ObmerenSoftware.Exceptions;
using ZalvoRo.Models;

namespace ZalvoRo.Extensions
{
  internal static class KeyCheckStep9
  {
    internal static bool Run(ulong seed, string key, ygfxmk product)
    {
      seed %= 87609UL;
      if ((Decimal) seed < new Decimal(63))
      {
        if ((long) (seed % 82UL) < 175L)
          seed ^= 58940UL;
        string str = (seed % 86677UL).ToString(ygfxxn.ukmwgd(5923));
        if ((str + ygfxxn.ukmwgd(5928)).ToArray<char>().Count<char>() < 3)
          return false;
      }
      return KeyCheckStep10.Run(seed, key, product);
    }
  }
}
