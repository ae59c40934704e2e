/*
 * Maps integer ids to strings read once from an embedded resource. Get looks an id up in a single
 * Table that is built on first use.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace ZalvoRo.Extensions
{
	internal sealed class StringTable
	{
		public static string Get(int lwuhnw)
		{
			return StringTable.Table.Instance.Lookup(lwuhnw);
		}

		public static string DecodeResourceName(int lwuhnw)
		{
			char[] array = ".\u001E\u00022/".ToCharArray();
			int num = array.Length;
			while ((num = num - 1) >= 0)
			{
				array[num] = (char)(array[num] ^ 118 ^ lwuhnw);
			}
			return new string(array);
		}

		private sealed class Table
		{
			private static readonly NameDecoder resourceNameDecoder;

			public static readonly Table Instance;

			private Dictionary<int, string> entries;

			static Table()
			{
				Table.resourceNameDecoder = new NameDecoder(StringTable.DecodeResourceName);
				Table.Instance = new Table();
			}

			private Table()
			{
				MemoryStream memoryStream = ygfxxx.ukmwjg(typeof(Table).GetTypeInfo().Assembly.GetManifestResourceStream(Table.resourceNameDecoder.Invoke(0)));
				long position = memoryStream.Length;
				BinaryReader reader = new BinaryReader(memoryStream);
				this.entries = new Dictionary<int, string>();
				while (memoryStream.Position < position)
				{
					// Each id is the string's starting byte offset plus 50, XORed with 22630.
					// Offsets only grow and XOR with a constant is one-to-one, so Add never meets
					// a duplicate id.
					this.entries.Add(((int)memoryStream.Position + 50) ^ 22630, reader.ReadString());
				}
			}

			public string Lookup(int lwuhnw)
			{
				// An id with no entry throws KeyNotFoundException.
				return this.entries[lwuhnw];
			}
		}

		private delegate string NameDecoder(int lwuhnw);
	}
}
