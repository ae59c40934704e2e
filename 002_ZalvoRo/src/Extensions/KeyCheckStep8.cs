/*
 * Reduces the seed modulo 117378 and passes it to KeyCheckStep9. Seeds under 51 are XORed,
 * formatted and possibly rejected first.
 */
using System;
using System.Linq;
using ObmerenSoftware.Exceptions;
using ZalvoRo.Models;

namespace ZalvoRo.Extensions
{
  internal static class KeyCheckStep8
  {
    internal static bool Run(ulong seed, string key, ygfxmk product)
    {
      seed %= 117378UL;
      if ((Decimal) seed < new Decimal(51))
      {
        if ((long) (seed % 326UL) < 183L)
          seed ^= 119398UL;
        string str = (seed % 102536UL).ToString(ygfxxn.ukmwgd(5961));
        if ((str + ygfxxn.ukmwgd(5973)).ToArray<char>().Count<char>() < 3)
          return false;
      }
      return KeyCheckStep9.Run(seed, key, product);
    }
  }
}
