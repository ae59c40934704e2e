/*
 * Reduces the seed modulo 42782 and hands the reduced value to KeyCheckStep2. Small results are
 * XORed and formatted first, and are rejected if that text is too short.
 */
using System;
using System.Linq;
using ObmerenSoftware.Exceptions;
using ZalvoRo.Models;
namespace ZalvoRo.Extensions
{
  internal static class KeyCheckStep1
  {
    internal static bool Run(ulong seed, string key, ygfxmk product)
    {
      seed %= 42782UL;
      if ((Decimal) seed < new Decimal(73))
      {
        // Seed is below 73 here, so the XOR runs only for seeds 0 to 15.
        if ((long) (seed % 104UL) < 16L)
          seed ^= 78710UL;
        string str = (seed % 22999UL).ToString(ygfxxn.ukmwgd(5695));
        if ((str + ygfxxn.ukmwgd(5636)).ToArray<char>().Count<char>() < 3)
          return false;
      }
      return KeyCheckStep2.Run(seed, key, product);
    }
  }
}
