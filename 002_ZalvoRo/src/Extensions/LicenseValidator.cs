/*
 * Decides whether a product's license key is accepted, keeping the key and the outcome in static
 * state shared by all callers. IsLicensed and EnsureLicensed obtain a key through GetLicenseKey.
 * That method prefers LicenseKey, then a per-product cache, then two configuration names read
 * through ReadConfigValue. IsValidLicense runs its checks in a fixed order and stops at the first
 * failure, whose text comes back in message. A success sets isValidated, so later IsLicensed calls
 * return at once until LicenseKey is assigned again. ForceUnlicensed makes IsLicensed,
 * IsValidLicense and EnsureLicensed fail before any check runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using ObmerenSoftware;
using ObmerenSoftware.Exceptions;
using ZalvoRo.Models;
using Microsoft.Extensions.Configuration;

namespace ZalvoRo.Extensions
{
  internal static class LicenseValidator
  {
    /// <summary>
    /// Maps product.wmhxsy to the key found for it. An empty string marks a product that was
    /// already looked up with nothing found.
    /// </summary>
    private static readonly Dictionary<string, string> keyCache = new Dictionary<string, string>();
    /// <summary>
    /// Not tied to a product: after one successful IsValidLicense, IsLicensed returns true for any
    /// product.
    /// </summary>
    private static bool isValidated;
    private static readonly object syncRoot = new object();
    private static string licenseKey = (string) null;
    private static bool forceUnlicensed;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public static bool ForceUnlicensed
    {
      get => LicenseValidator.forceUnlicensed;
      set => LicenseValidator.forceUnlicensed = value;
    }

    public static string LicenseKey
    {
      get => LicenseValidator.licenseKey;
      set
      {
        // Clearing the flag first means a newly assigned key must pass IsValidLicense again
        // instead of inheriting an earlier success.
        LicenseValidator.isValidated = false;
        LicenseValidator.licenseKey = value;
      }
    }

    public static bool IsLicensed(ygfxmk product)
    {
      if (LicenseValidator.ForceUnlicensed)
        return false;
      lock (LicenseValidator.syncRoot)
      {
        if (LicenseValidator.isValidated)
          return true;
      }
      // The failure text is discarded here; callers that need the reason use IsValidLicense or
      // EnsureLicensed.
      string message;
      return LicenseValidator.IsValidLicense(product, LicenseValidator.GetLicenseKey(product), out message);
    }

    public static bool IsValidLicense(ygfxmk product, string key, out string message)
    {
      if (LicenseValidator.ForceUnlicensed)
      {
        message = ygfxxn.ukmwgd(6085);
        return false;
      }
      // Each check overwrites message, so the first failing check supplies the text and later
      // checks are skipped. A null or empty key fails here, before any product check runs.
      if (LicenseValidator.IsKeyMissing(key, out message))
        return false;
      if (LicenseValidator.IsProductBlocked(product, out message))
        return false;
      if (LicenseValidator.IsKeyRevoked(key, product, out message))
        return false;
      if (LicenseValidator.IsKeyInvalid(key, product, out message))
        return false;
      if (LicenseValidator.IsKeyBlocked(key, product, out message))
        return false;
      if (LicenseValidator.IsKeyRejected(key, product, out message))
        return false;
      LicenseValidator.isValidated = true;
      return true;
    }

    /// <summary>
    /// Tries three spellings of the name in turn. For example, "My.Key" is tried as "My.Key", then
    /// "my.key", then "My_Key".
    /// </summary>
    public static string ReadConfigValue(string name, Assembly assembly)
    {
      try
      {
        var reader = new ygfxmy();
        string str = reader.jkpcsk(name, assembly);
        if (!string.IsNullOrWhiteSpace(str))
          return str;
        str = reader.jkpcsk(name.ToLowerInvariant(), assembly);
        if (!string.IsNullOrWhiteSpace(str))
          return str;
        str = reader.jkpcsk(name.Replace('.', '_'), assembly);
        // Unlike the first two variants, the last lookup is returned even when it is blank.
        return str;
      }
      catch (Exception ex)
      {
        // Any exception from the reader is logged, and the method then returns null.
        Logger.Log(ygfxxn.ukmwgd(6037), ex, ConsoleColor.DarkRed);
      }

      return null;
    }

    [Obsolete("The method is renamed to DevelopmentEnvironmentDetected, please use that. This method will be removed in future releases")]
    public static bool IsDevelopmentEnvironment() => LicenseValidator.DevelopmentEnvironmentDetected();

    public static bool DevelopmentEnvironmentDetected()
    {
      return !LicenseValidator.ForceUnlicensed && ygfxwq.hdqldu();
    }

    public static void EnsureLicensed(ygfxmk product, string key = null)
    {
      string message;
      if (LicenseValidator.ForceUnlicensed)
        throw new LicensingException(product);
      // A null or whitespace key argument falls back to the configured key. This makes
      // EnsureLicensed(product) and EnsureLicensed(product, " ") behave the same.
      string licenseKeyToCheck = string.IsNullOrWhiteSpace(key) ? LicenseValidator.GetLicenseKey(product) : key;
      if (!LicenseValidator.IsValidLicense(product, licenseKeyToCheck, out message))
        throw new LicensingException(product, message ?? "");
    }

    /// <summary>
    /// Returns null for a blank key, and also when reading the date throws any exception.
    /// </summary>
    public static DateTime? ReadKeyDate(string key)
    {
      if (string.IsNullOrWhiteSpace(key))
        return new DateTime?();
      try
      {
        return ygfxwo.plglcn(key);
      }
      catch
      {
        return new DateTime?();
      }
    }

    public static string GetLicenseKey(ygfxmk product)
    {
      // A LicenseKey that is non-blank after trimming wins over cache and configuration, for every
      // product.
      string configuredKey = (LicenseValidator.LicenseKey ?? "").Trim();
      if (configuredKey != "")
      {
        Logger.Log(ygfxxn.ukmwgd(2135), ConsoleColor.DarkYellow);
        return configuredKey;
      }
      if (LicenseValidator.keyCache.ContainsKey(product.wmhxsy))
        return LicenseValidator.keyCache[product.wmhxsy];
      // The placeholder is stored before the configuration lookup. A product with no configured
      // key therefore returns null on the first call and the cached empty string afterwards;
      // IsKeyMissing treats both as missing.
      LicenseValidator.keyCache.Add(product.wmhxsy, "");
      string settingName = product.wmhxsy + ygfxxn.ukmwgd(2051);
      string key = LicenseValidator.ReadConfigValue(settingName, product.wmhxsw);
      if (key != null && key != "")
      {
        LicenseValidator.keyCache[product.wmhxsy] = key;
        // Assigning LicenseKey resets isValidated and makes the first branch return this key for
        // every product afterwards.
        LicenseValidator.LicenseKey = key;
        Logger.Log(ygfxxn.ukmwgd(2076), ConsoleColor.DarkYellow);
        return key;
      }
      settingName = ygfxxn.ukmwgd(2251);
      key = LicenseValidator.ReadConfigValue(settingName, product.wmhxsw);
      if (key != null && key != "")
      {
        LicenseValidator.keyCache[product.wmhxsy] = key;
        LicenseValidator.LicenseKey = key;
        Logger.Log(ygfxxn.ukmwgd(2210), ConsoleColor.DarkYellow);
        return key;
      }
      return (string) null;
    }

    /// <summary>
    /// Builds a fresh ygfxwo and ygfxne for each of its four checks and stops at the first failure.
    /// Only the first two checks supply their own message.
    /// </summary>
    internal static bool CheckKey(string key, ygfxmk product, out string message)
    {
      if (!LicenseValidator.PassesPrimaryCheck(key, product, out message))
        return false;
      if (!LicenseValidator.PassesSecondaryCheck(key, product, out message))
        return false;
      if (!LicenseValidator.PassesProductCheck(key, product))
      {
        message = ygfxxn.ukmwgd(2340);
        return false;
      }
      if (LicenseValidator.PassesFinalCheck(key, product))
      {
        message = null;
        return true;
      }
      message = ygfxxn.ukmwgd(2328);
      return false;
    }

    /// <summary>
    /// Same four-stage shape as CheckKey, but it calls different methods on a single verifier built
    /// once from the key and product.
    /// </summary>
    internal static bool VerifyKey(string key, ygfxmk product, out string message)
    {
      var keyData = new ygfxwo(key, product);
      var verifier = new ygfxne(keyData);
      if (!verifier.hfdsss(out message))
        return false;
      if (!verifier.hfdssu(out message))
        return false;
      if (!verifier.hfdssw())
      {
        message = ygfxxn.ukmwgd(2508);
        return false;
      }
      if (verifier.hfdssy())
      {
        message = null;
        return true;
      }
      message = ygfxxn.ukmwgd(2455);
      return false;
    }

    /// <summary>
    /// The text before the first '.' names the product. For example, "ab.cd" gives "ab", and a key
    /// with no dot is used whole.
    /// </summary>
    internal static bool VerifyKeyByPrefix(string key)
    {
      if (string.IsNullOrEmpty(key))
        return false;
      return LicenseValidator.VerifyKey(key, new ygfxwn(key.Split('.')[0]), out string _);
    }

    /// <summary>
    /// On failure the result carries false and the message. On success it carries true and the data
    /// plglco reads from a new ygfxwo.
    /// </summary>
    internal static ygfxws GetVerificationResult(string key, ygfxmk product, out string message) => !LicenseValidator.VerifyKey(key, product, out message) ? new ygfxws()
    {
      igbyiw = new bool?(false),
      igbyiv = message
    } : new ygfxws()
    {
      igbyiw = new bool?(true),
      igbyix = new ygfxwo(key, product).plglco()
    };

    internal static bool PassesPrimaryCheck(string key, ygfxmk product, out string message)
    {
      if (!new ygfxne(new ygfxwo(key, product)).hfdssr(out message))
        return false;
      message = null;
      return true;
    }

    internal static bool PassesSecondaryCheck(string key, ygfxmk product, out string message)
    {
      if (!new ygfxne(new ygfxwo(key, product)).hfdsst(out message))
        return false;
      message = null;
      return true;
    }

    internal static bool PassesProductCheck(string key, ygfxmk product) => new ygfxne(new ygfxwo(key, product)).hfdssv(product.wmhxsx);

    internal static bool PassesFinalCheck(string key, ygfxmk product) => new ygfxne(new ygfxwo(key, product)).hfdssx(product.wmhxsx);

    internal static void ProcessKey(string key, ygfxmk product) => ygfxwd.acpswo(key, product);

    /// <summary>
    /// Makes the same call with the same arguments as ProcessKey.
    /// </summary>
    internal static void ProcessKeyUsage(string key, ygfxmk product) => ygfxwd.acpswo(key, product);

    private static bool IsKeyMissing(string key, out string message)
    {
      if (string.IsNullOrEmpty(key))
      {
        message = ygfxxn.ukmwgd(2603);
        return true;
      }
      message = (string) null;
      return false;
    }

    /// <summary>
    /// The result of fqlnky is negated: false from it counts as a blocked product here.
    /// </summary>
    private static bool IsProductBlocked(ygfxmk product, out string message) => !ygfxwe.fqlnky(product.wmhxsy, out message);

    private static bool IsKeyBlocked(string key, ygfxmk product, out string message) => !ygfxwe.fqlnkz(key, product, out message);

    /// <summary>
    /// When drspnm reports the key as revoked, its message is used as a format string, filled with
    /// wmhxsy as {0} and wmhxtc as {1}.
    /// </summary>
    private static bool IsKeyRevoked(string key, ygfxmk product, out string message)
    {
      if (!ygfxwf.drspnm(key, out message))
        return false;
      message = string.Format(message, (object) product.wmhxsy, (object) product.wmhxtc);
      return true;
    }

    private static bool IsKeyRejected(string key, ygfxmk product, out string message)
    {
      message = (string) null;
      try
      {
        if (!ygfxnf.btupwt(key, product, out message) || !ygfxvc.lviyfg(key, product))
        {
          // Keeps a message already set by btupwt and builds the generic text only when none was
          // given.
          if (message == null)
            message = LicenseValidator.BuildInvalidKeyMessage(product, key, "");
          return true;
        }
      }
      catch (LicensingException ex)
      {
        // If lviyfg throws, message may already hold btupwt's text, which is kept. Otherwise the
        // exception text becomes the detail.
        if (message == null)
          message = LicenseValidator.BuildInvalidKeyMessage(product, key, ex.Message);
        return true;
      }

      return false;
    }

    /// <summary>
    /// lxtpsu reports an invalid key only by throwing LicensingException. Other exception types are
    /// not caught here and propagate out of IsValidLicense.
    /// </summary>
    private static bool IsKeyInvalid(string key, ygfxmk product, out string message)
    {
      try
      {
        ygfxoy.lxtpsu(key, product);
      }
      catch (LicensingException ex)
      {
        message = ex.Message;
        return true;
      }
      message = (string) null;
      return false;
    }

    private static string BuildInvalidKeyMessage(ygfxmk product, string key, string detail = "")
    {
      // The detail is wrapped in its surrounding text only when it is non-blank, so an empty
      // detail adds nothing to the message.
      string detailText = string.IsNullOrWhiteSpace(detail) ? "" : ygfxxn.ukmwgd(2784) + detail + ygfxxn.ukmwgd(2804);
      return ygfxxn.ukmwgd(2753) + key + ygfxxn.ukmwgd(2779) + product.wmhxsy + ygfxxn.ukmwgd(2699) + detailText + ygfxxn.ukmwgd(2886) + product.wmhxta + ygfxxn.ukmwgd(3017);
    }
  }
}
