/*
 * Holds a list of ygfxxb records with two strings, and a stored value in fnignl that must match
 * one recomputed from the list and fields. ugohdt reports whether the record is filled in and
 * still matches. The constructor stamps a creation time, takes the two strings and the list, then
 * computes fnignl last so the value covers all of them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json.Serialization;

namespace ZalvoRo.Extensions
{
	[ygfxxf("ApiUsage")]
	[ygfxxg(true)]
	internal class ApiUsage : ygfxxe<ApiUsage>
	{
		[JsonIgnore]
		public override bool ugohdt
		{
			get
			{
				// Valid only when both strings are set, the list has at least one item, and fnignl
				// equals a fresh opovgd result. Editing any included value after construction
				// makes this false.
				if (string.IsNullOrEmpty(this.fnignh) || string.IsNullOrEmpty(this.fnigni))
				{
					return false;
				}
				List<ygfxxb> list = this.ApiUsageDataList;
				if (list == null || list.Count <= 0)
				{
					return false;
				}
				return this.fnignl != null && this.fnignl == this.opovgd();
			}
		}

		[JsonIgnore]
		public override string ugohdv
		{
			get
			{
				return this.createdAt;
			}
			set
			{
				this.createdAt = value;
			}
		}

		[JsonPropertyName("ApiUsageDataList")]
		public List<ygfxxb> ApiUsageDataList
		{
			get
			{
				return this.apiUsageDataList;
			}
			set
			{
				this.apiUsageDataList = value;
			}
		}

		public override string opovgd()
		{
			StringBuilder stringBuilder = new StringBuilder();
			List<ygfxxb> list = this.ApiUsageDataList;
			ygfxxb item;
			if (list != null)
			{
				using (List<ygfxxb>.Enumerator enumerator = list.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						item = enumerator.Current;
						// Each item adds homtqt and then homtqu, so the order of the items changes
						// the result.
						stringBuilder.Append(item.homtqt);
						stringBuilder.Append(item.homtqu);
					}
				}
			}
			stringBuilder.Append(this.fnignh);
			stringBuilder.Append(this.fnigni);
			stringBuilder.Append(this.fnignj);
			stringBuilder.Append(this.fnignk);
			return ygfxwj.wcpgvc(stringBuilder.ToString());
		}

		public ApiUsage()
		{
		}

		public ApiUsage(string lwuhnw, string lwuhnx, List<ygfxxb> lwuhny)
		{
			this.createdAt = DateTime.Now.ToString(StringTable.Get(13826));
			this.fnignh = lwuhnw;
			this.fnigni = lwuhnx;
			this.ApiUsageDataList = lwuhny;
			// Computed after every other field is set, so the stored value covers the final list
			// and strings.
			this.fnignl = this.opovgd();
		}

		private string createdAt = DateTime.Now.ToString(StringTable.Get(13913));

		private List<ygfxxb> apiUsageDataList;
	}
}
