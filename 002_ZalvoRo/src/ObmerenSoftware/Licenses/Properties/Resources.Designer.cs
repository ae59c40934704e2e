using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Resources;
using ZalvoRo.Extensions;

namespace ObmerenSoftware.Licenses.Properties
{
  [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
  [DebuggerNonUserCode]
  internal class Resources
  {
    private static ResourceManager resourceMan;
    private static CultureInfo resourceCulture;

    internal Resources()
    {
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static ResourceManager ResourceManager
    {
      get
      {
        if (ReferenceEquals((object) Resources.resourceMan, (object) null))
          Resources.resourceMan = new ResourceManager(ygfxxn.ukmwgd(2969), typeof (Resources).Assembly);
        return Resources.resourceMan;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal static CultureInfo Culture
    {
      get => Resources.resourceCulture;
      set => Resources.resourceCulture = value;
    }

    internal static byte[] EmbeddedData
    {
      get
      {
        object obj = Resources.ResourceManager.GetObject(ygfxxn.ukmwgd(3123), Resources.resourceCulture);
        return (byte[]) obj;
      }
    }

    internal static int MapIndex(int index)
    {
      int num1 = index;
      int num2;
      switch (num1 - unchecked (~((782468696 ^ 280789294) + -561322732) + 480898246))
      {
        case 0:
          num2 = unchecked (~(1112493284 + -707320599 ^ -406999973) - 6562533);
          break;
        case 2:
          num2 = unchecked (-(-955325913 ^ -461357074) - -596565385) >> 4;
          break;
        case 5:
          num2 = ~unchecked (-(-64 >> 6)) << 2;
          break;
        case 6:
          num2 = unchecked (-(-(-289299693) + -289299567));
          break;
        case 7:
          num2 = ~-185898769 >> 3 ^ -23237348;
          break;
        case 8:
          num2 = unchecked (-~-527544745 + 527544741);
          break;
        case 9:
          num2 = 712648110 ^ -712648149;
          break;
        case 10:
          num2 = ~224344461 ^ 224344461;
          break;
        case 12:
          num2 = unchecked (-(659789944 ^ 659789943));
          break;
        case 13:
          num2 = unchecked (-673527338 >> 1) + 336763557;
          break;
        case 19:
          num2 = unchecked (-~(-561077554 - -561069746 >> 6));
          break;
        default:
          num2 = unchecked (~1033229723 >> 2) - -258307430;
          break;
      }
      return num2;
    }
  }
}
