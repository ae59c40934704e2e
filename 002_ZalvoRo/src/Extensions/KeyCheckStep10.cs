/*
 * Final seed step: reduces the seed modulo 48340 and passes it to KeyCheckFinal, unless a small
 * seed yields a formatted string that is too short.
 */
using System;
using System.Linq;
using ObmerenSoftware.Exceptions;
using ZalvoRo.Models;

namespace ZalvoRo.Extensions
{
  internal static class KeyCheckStep10
  {
    internal static bool Run(ulong seed, string key, ygfxmk product)
    {
      seed %= 48340UL;
      if ((Decimal) seed < new Decimal(57))
      {
        if ((long) (seed % 202UL) < 224L)
          seed ^= 47316UL;
        string str = (seed % 111573UL).ToString(ygfxxn.ukmwgd(5892));
        if ((str + ygfxxn.ukmwgd(5896)).ToArray<char>().Count<char>() < 3)
          return false;
      }
      return KeyCheckFinal.Run(seed, key, product);
    }
  }
}
