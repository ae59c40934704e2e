/*
 * Reduces the seed modulo 123926 and passes it to KeyCheckStep7. Seeds under 109 are XORed,
 * formatted and possibly rejected first.
 */
using System;
using System.Linq;
using ObmerenSoftware.Exceptions;
using ZalvoRo.Models;

namespace ZalvoRo.Extensions
{
  internal static class KeyCheckStep6
  {
    internal static bool Run(ulong seed, string key, ygfxmk product)
    {
      seed %= 123926UL;
      if ((Decimal) seed < new Decimal(109))
      {
        if ((long) (seed % 87UL) < 132L)
          seed ^= 47087UL;
        string str = (seed % 65854UL).ToString(ygfxxn.ukmwgd(5768));
        if ((str + ygfxxn.ukmwgd(5776)).ToArray<char>().Count<char>() < 3)
          return false;
      }
      return KeyCheckStep7.Run(seed, key, product);
    }
  }
}
