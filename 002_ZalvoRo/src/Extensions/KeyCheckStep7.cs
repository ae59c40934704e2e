/*
 * Reduces the seed modulo 18685 and passes it to KeyCheckStep8. Seeds under 25 are XORed,
 * formatted and possibly rejected first.
 */
using System;
using System.Linq;
using ObmerenSoftware.Exceptions;
using ZalvoRo.Models;

namespace ZalvoRo.Extensions
{
  internal static class KeyCheckStep7
  {
    internal static bool Run(ulong seed, string key, ygfxmk product)
    {
      seed %= 18685UL;
      if ((Decimal) seed < new Decimal(25))
      {
        if ((long) (seed % 33UL) < 74L)
          seed ^= 34536UL;
        string str = (seed % 85933UL).ToString(ygfxxn.ukmwgd(5997));
        if ((str + ygfxxn.ukmwgd(6000)).ToArray<char>().Count<char>() < 3)
          return false;
      }
      return KeyCheckStep8.Run(seed, key, product);
    }
  }
}
