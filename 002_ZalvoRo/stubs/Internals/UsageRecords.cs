// Stand-in for the maker's usage-reporting and licence-request internals, compiled into the
// product under obfuscated names (ygfxwj, ygfxxe, ygfxxf, ygfxxg, ygfxxa, ygfxxb, ygfxxc). Written
// from the callers (ApiUsage.cs, DevStatus.cs, ygfxxj.cs, ygfxxk.cs), not from any published code;
// only the members called. Records are kept as JSON files on this machine; nothing here opens a
// connection.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace ZalvoRo.Extensions
{
    /// <summary>
    /// Hashing of record contents.
    /// </summary>
    internal static class ygfxwj
    {
        /// <summary>
        /// SHA-256 of the UTF-8 text, as lower-case hex.
        /// </summary>
        public static string wcpgvc(string text)
        {
            using (var sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text ?? ""));
                return string.Concat(hash.Select(b => b.ToString("x2")));
            }
        }
    }

    /// <summary>
    /// The name a kind of record is stored under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class ygfxxf : Attribute
    {
        public ygfxxf(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// True: every save stores a record of its own. False: a save replaces the stored record of the
    /// same product and key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    internal sealed class ygfxxg : Attribute
    {
        public ygfxxg(bool keepEach)
        {
            KeepEach = keepEach;
        }

        public bool KeepEach { get; }
    }

    /// <summary>
    /// A record stored as a JSON file under the temporary folder, in a folder named by the record's
    /// ygfxxf attribute. fnignl holds the hash of the contents (opovgd) taken when they were set.
    /// </summary>
    internal abstract class ygfxxe<T> where T : ygfxxe<T>
    {
        /// <summary>First stored value (a source or a licence key).</summary>
        public string fnignh;

        /// <summary>The product name.</summary>
        public string fnigni;

        /// <summary>The hash of the contents when they were set.</summary>
        public string fnignl;

        /// <summary>The file the record is stored in.</summary>
        [JsonIgnore]
        public string fnignm;

        /// <summary>When the record's contents run out.</summary>
        public DateTime? fnignj;

        /// <summary>When the record was last checked.</summary>
        public DateTime? fnignk;

        /// <summary>Set when the record must be renewed whatever its contents.</summary>
        public bool fnignp;

        /// <summary>Whether the record is intact: its stored hash matches its contents.</summary>
        [JsonIgnore]
        public virtual bool ugohdt => fnignl != null && fnignl == opovgd();

        /// <summary>Whether the record is due for renewal: its contents have run out.</summary>
        [JsonIgnore]
        public virtual bool ugohdu => fnignj != null && fnignj.Value < DateTime.UtcNow;

        /// <summary>The key the record is found by.</summary>
        public virtual string ugohdv { get; set; }

        /// <summary>The hash of the record's contents.</summary>
        public virtual string opovgd() => ygfxwj.wcpgvc(fnignh + fnigni + fnignj + fnignk);

        private static string Folder
        {
            get
            {
                string name = typeof(T).GetCustomAttribute<ygfxxf>()?.Name ?? typeof(T).Name;
                return Path.Combine(Path.GetTempPath(), "ObmerenSoftware", name);
            }
        }

        /// <summary>
        /// Every stored record of this kind.
        /// </summary>
        public static List<T> kctpni()
        {
            var records = new List<T>();
            if (!Directory.Exists(Folder))
                return records;
            foreach (string file in Directory.GetFiles(Folder, "*.json"))
            {
                T record = JsonConvert.DeserializeObject<T>(File.ReadAllText(file));
                if (record == null)
                    continue;
                record.fnignm = file;
                records.Add(record);
            }
            return records;
        }

        /// <summary>
        /// The stored record of the product with the given key, or null.
        /// </summary>
        public static T kctpnj(string productName, string key)
        {
            return kctpni().FirstOrDefault(r => r.fnigni == productName && r.ugohdv == key);
        }

        /// <summary>
        /// Stores the record.
        /// </summary>
        public void kctpnl()
        {
            if (fnignm == null)
            {
                bool keepEach = typeof(T).GetCustomAttribute<ygfxxg>()?.KeepEach ?? false;
                string fileName = keepEach ? Guid.NewGuid().ToString("N") : ygfxwj.wcpgvc(fnigni + "|" + ugohdv);
                fnignm = Path.Combine(Folder, fileName + ".json");
            }
            Directory.CreateDirectory(Folder);
            File.WriteAllText(fnignm, JsonConvert.SerializeObject(this));
        }

        /// <summary>
        /// Removes the stored record.
        /// </summary>
        public void kctpns()
        {
            if (fnignm != null && File.Exists(fnignm))
                File.Delete(fnignm);
        }
    }

    /// <summary>
    /// A value sent as JSON.
    /// </summary>
    internal abstract class ygfxxa<T>
    {
        /// <summary>The source (usage) or licence key (request) the value belongs to.</summary>
        public string wjrwau { get; set; }

        public string ldodsx(bool indented)
        {
            return JsonConvert.SerializeObject(this, indented ? Formatting.Indented : Formatting.None);
        }

        public static string ldodsy(List<T> items, bool indented)
        {
            return JsonConvert.SerializeObject(items, indented ? Formatting.Indented : Formatting.None);
        }
    }

    /// <summary>
    /// The usage of one invocation: its key, its call count and the product it was made in.
    /// </summary>
    internal class ygfxxb : ygfxxa<ygfxxb>
    {
        public ygfxxb(string source, string key, ygfxmk product)
        {
            wjrwau = source;
            homtqt = key;
            homtqu = 1;
            mdhywx = product?.wmhxsy ?? "";
            mdhywy = product != null ? new AssemblyName(product.wmhxsw.FullName ?? "").Version?.ToString() ?? "" : "";
        }

        /// <summary>The invocation key.</summary>
        public string homtqt { get; set; }

        /// <summary>The number of calls.</summary>
        public int homtqu { get; set; }

        /// <summary>The product name.</summary>
        public string mdhywx { get; set; }

        /// <summary>The product version.</summary>
        public string mdhywy { get; set; }
    }

    /// <summary>
    /// A licence request: the key, this machine and the project using the product.
    /// </summary>
    internal class ygfxxc : ygfxxa<ygfxxc>
    {
        /// <summary>Hash of this machine's name.</summary>
        public string iexuqj { get; set; }

        /// <summary>Hash of the name of the program using the product.</summary>
        public string iexuql { get; set; }

        public static ygfxxc rtdgut(string licenseKey, ygfxmk product)
        {
            return new ygfxxc
            {
                wjrwau = licenseKey,
                iexuqj = ygfxwj.wcpgvc(Environment.MachineName),
                iexuql = ygfxwj.wcpgvc(Assembly.GetEntryAssembly()?.GetName().Name ?? product?.wmhxsy)
            };
        }
    }
}
