/*
 * Reduces the seed modulo 26964. Seeds under 24 are XORed, formatted and possibly rejected; all
 * others go straight to KeyCheckStep3.
 */
using System;
using System.Linq;
using ObmerenSoftware.Exceptions;
using ZalvoRo.Models;

namespace ZalvoRo.Extensions
{
  internal static class KeyCheckStep2
  {
    internal static bool Run(ulong seed, string key, ygfxmk product)
    {
      seed %= 26964UL;
      if ((Decimal) seed < new Decimal(24))
      {
        if ((long) (seed % 80UL) < 123L)
          seed ^= 32387UL;
        string str = (seed % 66682UL).ToString(ygfxxn.ukmwgd(5649));
        if ((str + ygfxxn.ukmwgd(5860)).ToArray<char>().Count<char>() < 3)
          return false;
      }
      return KeyCheckStep3.Run(seed, key, product);
    }
  }
}
