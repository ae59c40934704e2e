/*
 * Records one check result for a machine and project pair, with a success or error response, and
 * guards it with a value stored in fnignl that opovgd recomputes. ugohdu decides when the record
 * should be checked again, and ugohdt decides whether it is complete, unchanged and successful.
 * GetStatus loads a stored record by the machine and project ids.
 */
using System;
using Newtonsoft.Json;

namespace ZalvoRo.Extensions
{
	[ygfxxf("DevStatus")]
	[ygfxxg(false)]
	internal class DevStatus : ygfxxe<DevStatus>
	{
		[JsonProperty("MachineId")]
		public string MachineId
		{
			get
			{
				return this.machineId;
			}
			set
			{
				this.machineId = value;
			}
		}

		[JsonProperty("ProjectId")]
		public string ProjectId
		{
			get
			{
				return this.projectId;
			}
			set
			{
				this.projectId = value;
			}
		}

		[JsonProperty("Response")]
		public string Response
		{
			get
			{
				return this.response;
			}
			set
			{
				this.response = value;
			}
		}

		[JsonIgnore]
		public override string ugohdv
		{
			get
			{
				return this.MachineId + StringTable.Get(13848) + this.ProjectId;
			}
		}

		[JsonIgnore]
		public override bool ugohdu
		{
			get
			{
				DateTime? lastChecked = this.fnignk;
				if (lastChecked == null)
				{
					return true;
				}
				// A success response is due again only when fnignp is set, and any other non-error
				// response is always due. A null or error response falls through to the time
				// check.
				string response = this.Response;
				if (response != null && response != DevStatus.ErrorResponse)
				{
					return response != DevStatus.SuccessResponse || this.fnignp;
				}
				// Due one day (ExpirySeconds) after fnignk, compared against UTC now. For example,
				// with fnignk at 10:00 UTC the record becomes due from 10:00 UTC the next day.
				DateTime? expiry = this.fnignk;
				if (expiry != null)
				{
					expiry = expiry.GetValueOrDefault().AddSeconds((double)DevStatus.ExpirySeconds);
				}
				DateTime utcNow = DateTime.UtcNow;
				if (expiry == null)
				{
					return false;
				}
				return expiry.GetValueOrDefault() < utcNow;
			}
		}

		[JsonIgnore]
		public override bool ugohdt
		{
			get
			{
				return !string.IsNullOrEmpty(this.fnignh) && !string.IsNullOrEmpty(this.Response) && !string.IsNullOrEmpty(this.fnigni) && this.fnignj != null && !string.IsNullOrEmpty(this.fnignl) && this.fnignl == this.opovgd() && this.Response == DevStatus.SuccessResponse;
			}
		}

		public DevStatus()
		{
		}

		public DevStatus(ygfxxc lwuhnw, bool lwuhnx, string lwuhny, DateTime lwuhnz)
		{
			this.fnignh = lwuhnw.wjrwau;
			this.MachineId = lwuhnw.iexuqj;
			this.ProjectId = lwuhnw.iexuql;
			this.Response = (lwuhnx ? DevStatus.SuccessResponse : DevStatus.ErrorResponse);
			this.fnigni = lwuhny;
			this.fnignj = new DateTime?(lwuhnz);
			// Computed last so it covers every value set above.
			this.fnignl = this.opovgd();
		}

		public override string opovgd()
		{
			// All seven values feed the format string, so changing fnignk after construction also
			// breaks the fnignl match in ugohdt.
			string text = string.Format(StringTable.Get(14025), new object[]
			{
				this.fnignh,
				this.Response,
				this.fnigni,
				this.MachineId,
				this.ProjectId,
				this.fnignj,
				this.fnignk
			});
			return ygfxwj.wcpgvc(text);
		}

		internal static DevStatus GetStatus(string lwuhnw, ygfxxc lwuhnx)
		{
			return ygfxxe<DevStatus>.kctpnj(lwuhnw, lwuhnx.iexuqj + StringTable.Get(13985) + lwuhnx.iexuql);
		}

		static DevStatus()
		{
			DevStatus.ExpirySeconds = 86400;
			DevStatus.SuccessResponse = StringTable.Get(14176);
			DevStatus.ErrorResponse = StringTable.Get(14207);
		}

		private static readonly int ExpirySeconds;

		public static readonly string SuccessResponse;

		public static readonly string ErrorResponse;

		private string machineId;

		private string projectId;

		private string response;
	}
}
