/*
 * Loads assemblies the runtime cannot find from one embedded resource that packs an index and the
 * assembly bodies. Register hooks AppDomain.AssemblyResolve once. Each resolve request then goes
 * through LoadEmbedded, which reads the index on first use, finds an entry by name, and loads and
 * caches its assembly. The shared state is guarded by syncRoot.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;

namespace ZalvoRo.Extensions
{
	internal class EmbeddedAssemblyResolver
	{
		static EmbeddedAssemblyResolver()
		{
			EmbeddedAssemblyResolver.syncRoot = new object();
			EmbeddedAssemblyResolver.resourceNameDecoder = new NameDecoder(EmbeddedAssemblyResolver.DecodeResourceName);
		}

		public static void Register()
		{
			// Checked again inside the lock so that two threads racing here attach the handler
			// only once.
			if (EmbeddedAssemblyResolver.registered == 0)
			{
				try
				{
					Monitor.Enter(EmbeddedAssemblyResolver.syncRoot);
					if (EmbeddedAssemblyResolver.registered == 0)
					{
						AppDomain.CurrentDomain.AssemblyResolve += EmbeddedAssemblyResolver.OnAssemblyResolve;
						EmbeddedAssemblyResolver.registered = 1;
					}
				}
				finally
				{
					Monitor.Exit(EmbeddedAssemblyResolver.syncRoot);
				}
			}
		}

		public static string DecodeResourceName(int lwuhnw)
		{
			char[] array = "®\u0091£\u0091".ToCharArray();
			int num = array.Length;
			while ((num = num - 1) >= 0)
			{
				array[num] = (char)(array[num] ^ 96 ^ lwuhnw);
			}
			return new string(array);
		}

		private static Assembly OnAssemblyResolve(object lwuhnw, ResolveEventArgs lwuhnx)
		{
			return EmbeddedAssemblyResolver.LoadEmbedded(lwuhnx.Name);
		}

		private static Assembly LoadEmbedded(string lwuhnw)
		{
			byte[] data = null;
			Monitor.Enter(EmbeddedAssemblyResolver.syncRoot);
			try
			{
				Stream manifestResourceStream = typeof(EmbeddedAssemblyResolver).Assembly.GetManifestResourceStream(EmbeddedAssemblyResolver.resourceNameDecoder.Invoke(148));
				if (manifestResourceStream != null)
				{
					// The index is read only once and kept for later calls, though the resource
					// stream is opened again on each call.
					if (EmbeddedAssemblyResolver.index == null)
					{
						EmbeddedAssemblyResolver.ReadIndex(manifestResourceStream);
					}
					EmbeddedAssemblyResolver.EmbeddedAssembly entry;
					if (EmbeddedAssemblyResolver.TryFindEntry(lwuhnw, out entry))
					{
						if (entry.Assembly == null)
						{
							manifestResourceStream.Seek(entry.Offset, SeekOrigin.Begin);
							BinaryReader binaryReader = new BinaryReader(manifestResourceStream);
							// The Int32 at the entry's offset, XORed with 1159768800, gives the
							// byte count of the stored body. ygfxxx.ukmwjg turns those bytes into
							// the data that Assembly.Load receives.
							data = new byte[binaryReader.ReadInt32() ^ 1159768800];
							binaryReader.Read(data, 0, data.Length);
							data = ygfxxx.ukmwjg(new MemoryStream(data)).ToArray();
							entry.Assembly = Assembly.Load(data);
						}
						return (Assembly)entry.Assembly;
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				Monitor.Exit(EmbeddedAssemblyResolver.syncRoot);
			}
			// Any exception, a missing resource or an unknown name returns null, which leaves the
			// runtime to report the assembly as not found.
			return null;
		}

		private static bool TryFindEntry(string lwuhnw, out EmbeddedAssemblyResolver.EmbeddedAssembly lwuhnx)
		{
			lwuhnx = null;
			if (EmbeddedAssemblyResolver.index.ContainsKey(lwuhnw))
			{
				lwuhnx = (EmbeddedAssemblyResolver.EmbeddedAssembly)EmbeddedAssemblyResolver.index[lwuhnw];
				return true;
			}
			// Without an exact key match, only the simple name before the first comma is compared,
			// ignoring case. A request for another version therefore still gets the first matching
			// entry in Hashtable order.
			string[] array = new AssemblyName(lwuhnw).FullName.Split(new char[]
			{
				','
			});
			IEnumerator enumerator = EmbeddedAssemblyResolver.index.Keys.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					string text = (string)enumerator.Current;
					if (string.Equals(text.Split(new char[]
					{
						','
					})[0], array[0], StringComparison.OrdinalIgnoreCase))
					{
						lwuhnx = (EmbeddedAssemblyResolver.EmbeddedAssembly)EmbeddedAssemblyResolver.index[text];
						return true;
					}
				}
			}
			finally
			{
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			return false;
		}

		private static void ReadIndex(Stream lwuhnw)
		{
			BinaryReader binaryReader = new BinaryReader(lwuhnw);
			// The resource starts with an Int64 that, XORed with 1103486181, is the index
			// position. At that position a count is followed by that many pairs: a name with each
			// char XORed with 3944, and an Int64 body offset.
			long offset = binaryReader.ReadInt64() ^ 1103486181L;
			lwuhnw.Seek(offset, SeekOrigin.Begin);
			int count = binaryReader.ReadInt32();
			EmbeddedAssemblyResolver.index = new Hashtable();
			for (int i = 0; i < count; i++)
			{
				string encoded = binaryReader.ReadString();
				char[] array = new char[encoded.Length];
				for (int j = 0; j < array.Length; j++)
				{
					array[j] = (char)(encoded[j] ^ 3944);
				}
				long position = binaryReader.ReadInt64();
				EmbeddedAssemblyResolver.index[new string(array)] = new EmbeddedAssemblyResolver.EmbeddedAssembly(position);
			}
		}

		private static object syncRoot;

		private static int registered;

		private static Hashtable index;

		private static NameDecoder resourceNameDecoder;

		private class EmbeddedAssembly
		{
			public EmbeddedAssembly(long lwuhnw)
			{
				this.Offset = lwuhnw;
			}

			public long Offset;

			public object Assembly;
		}

		private delegate string NameDecoder(int lwuhnw);
	}
}
