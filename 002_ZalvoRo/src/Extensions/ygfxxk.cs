/*
 * Decides whether a license key must be checked against a remote HTTP endpoint, checks it and
 * stores the outcome with an expiry seven days ahead. jlxpil is the entry point. ShouldValidate
 * stops early unless a debugger is attached and the cached status does not already cover this key.
 * QueryLicenseStatusAsync then sends a GET, and only when that reports a check is needed does
 * ValidateLicenseAsync POST the request. licenseRequest, cachedLicense and the timeout are static,
 * so every call in the process shares them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using ObmerenSoftware;
using ZalvoRo.Models;
using ZalvoRo.Enums;

namespace ZalvoRo.Extensions
{
	static class ygfxxk
	{
		#region Constants

		/// <summary>
		/// An environment variable with this name, read on every request, overrides
		/// defaultEndpointUrl.
		/// </summary>
		static readonly string endpointVariableName;
		static readonly string defaultEndpointUrl;

		#endregion

		/// <summary>
		/// Days added to DateTime.UtcNow for each new status's expiry: a call at noon UTC expires
		/// at noon UTC seven days later.
		/// </summary>
		static readonly int cacheDays;

		static DevStatus cachedLicense;

		/// <summary>
		/// Built once by ygfxxc.rtdgut from the first key and options seen, then reused by later
		/// calls, even ones with a different key.
		/// </summary>
		static ygfxxc licenseRequest;

		static TimeSpan requestTimeout;

		/// <summary>
		/// Timeout of the license HTTP requests.
		/// </summary>
		public static TimeSpan dbfymt
		{
			get { return ygfxxk.requestTimeout; }
			set { Logger.Log(ygfxxn.ukmwgd(15479) + string.Format(ygfxxn.ukmwgd(15391), value.Seconds), ConsoleColor.DarkYellow); ygfxxk.requestTimeout = value; }
		}

		static ygfxxk()
		{
			// Each HttpClient copies this value when created, so a change affects only requests
			// started afterwards.
			requestTimeout = TimeSpan.FromSeconds(10); // default. can be overridden
			endpointVariableName = ygfxxn.ukmwgd(15622);
			defaultEndpointUrl = ygfxxn.ukmwgd(15846);
			ygfxxk.cacheDays = 7;
		}

		/// <summary>
		/// Checks the license key and caches the result.
		/// </summary>
		/// <param name="licenseKey"></param>
		/// <param name="options"></param>
		/// <returns></returns>
		public static async Task jlxpil(string licenseKey, ygfxmk options)
		{
			// When no check is needed, cachedLicense keeps whatever ShouldValidate left in it.
			if (!ShouldValidate(licenseKey, options))
			{
				return;
			}
			// False means the GET succeeded with a body the server did not mark as needing a
			// check, so the status is stored as valid without posting.
			var needsValidation = await QueryLicenseStatusAsync().ConfigureAwait(false);
			if (!needsValidation)
			{
				var request = licenseRequest ?? ygfxxc.rtdgut(licenseKey, options);
				cachedLicense = new DevStatus(request, true, options.wmhxsy, DateTime.UtcNow.AddDays(cacheDays));
				cachedLicense.kctpnl();
				return;
			}

			// Any POST failure yields false, which is still stored in a new status before the
			// warning is logged.
			var isValid = await ValidateLicenseAsync(licenseKey, options).ConfigureAwait(false);
			var validatedRequest = licenseRequest ?? ygfxxc.rtdgut(licenseKey, options);
			cachedLicense = new DevStatus(validatedRequest, isValid, options.wmhxsy, DateTime.UtcNow.AddDays(cacheDays));
			cachedLicense.kctpnl();
			if (!isValid)
			{
				Logger.Log(ygfxxn.ukmwgd(15799), ConsoleColor.DarkYellow);
			}
		}

		private static bool ShouldValidate(string licenseKey, ygfxmk options)
		{
			// Outside a debug session nothing is loaded, requested or cached.
			if (!IsDebugEnvironment())
			{
				Logger.Log(ygfxxn.ukmwgd(15587), ConsoleColor.DarkYellow);
				return false;
			}

			if (licenseRequest == null)
			{// 1st try: cached once for a session
				licenseRequest = ygfxxc.rtdgut(licenseKey, options);
			}
			if (cachedLicense == null)
			{// attempt load from local file cache
				// A null options.wmhxsy is passed as an empty string.
				cachedLicense = DevStatus.GetStatus(options.wmhxsy ?? "", licenseRequest);
			}
			// A cached status with ugohdt set and ugohdu clear skips the check only when its
			// stored key fnignh equals the current key.
			if (cachedLicense != null && cachedLicense.ugohdt && !cachedLicense.ugohdu)
			{
				return cachedLicense.fnignh != licenseKey;
			}
			return true;
		}

		private static bool IsDebugEnvironment()
		{
			// Detect debugging
			if (Debugger.IsAttached)
			{
				bool isCiEnvironment = Environment.GetEnvironmentVariable(ygfxxn.ukmwgd(15537)) != null && Environment.GetEnvironmentVariable(ygfxxn.ukmwgd(15537)) == ygfxxn.ukmwgd(15699);
				bool hasMarkerFile = File.Exists(ygfxxn.ukmwgd(15662));

				// True only with a debugger attached, the environment variable not at the compared
				// value and the file absent.
				return !(isCiEnvironment || hasMarkerFile);
			}

			// If no debugger is attached, it's not a debugging environment
			return false;
		}

		private static async Task<bool> QueryLicenseStatusAsync()
		{
			try
			{
				Logger.Log(ygfxxn.ukmwgd(16383), ConsoleColor.DarkYellow);
				using (var client = new HttpClient())
				{
					client.Timeout = dbfymt;

					var endpointUrl = Environment.GetEnvironmentVariable(endpointVariableName) ?? defaultEndpointUrl;
					// Null request fields become empty strings before escaping; the result is
					// appended to endpointUrl itself.
					var query = string.Concat(ygfxwq.hdqlef(endpointUrl), ygfxxn.ukmwgd(16290), Uri.EscapeDataString(licenseRequest?.wjrwau ?? ""), ygfxxn.ukmwgd(16257), Uri.EscapeDataString(licenseRequest?.iexuqj ?? ""), ygfxxn.ukmwgd(16275), Uri.EscapeDataString(licenseRequest?.iexuql ?? ""));
					var request = new HttpRequestMessage
					{
						Method = HttpMethod.Get,
						RequestUri = new Uri(string.Concat(endpointUrl, query))
					};
					var response = await client.SendAsync(request).ConfigureAwait(false);
					Logger.Log(string.Concat(ygfxxn.ukmwgd(12403), string.Format(ygfxxn.ukmwgd(12292), response.StatusCode)), ConsoleColor.DarkYellow);
					// A non-success status, an empty or specific body, or any exception all return
					// true, meaning a check is needed.
					if (!response.IsSuccessStatusCode)
					{
						Logger.Log(ygfxxn.ukmwgd(12534), ConsoleColor.DarkYellow);
						return true;
					}

					var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
					Logger.Log(string.Concat(ygfxxn.ukmwgd(12479), body, ygfxxn.ukmwgd(12649)), ConsoleColor.DarkYellow);
					if (string.IsNullOrEmpty(body) || body == ygfxxn.ukmwgd(12663))
					{
						Logger.Log(ygfxxn.ukmwgd(12614), ConsoleColor.DarkYellow);
						return true;
					}
					Logger.Log(ygfxxn.ukmwgd(12605), ConsoleColor.DarkYellow);
					return false;

				}
			}
			catch (Exception ex)
			{
				// The exception message goes through ygfxwq.hdqlee with a map keyed by the default
				// endpoint URL before it is logged.
				string message = ygfxwq.hdqlee(ex.Message, new Dictionary<string, string> { { defaultEndpointUrl, ygfxxn.ukmwgd(12749) } });
				Logger.Log(string.Concat(ygfxxn.ukmwgd(12712), message, ygfxxn.ukmwgd(12649)), ConsoleColor.DarkYellow);
				return true;
			}
		}

		/// <summary>
		/// Posts the license details to the license endpoint.
		/// </summary>
		private static async Task<bool> ValidateLicenseAsync(string licenseKey, ygfxmk options)
		{
			// Builds the request here too in case it was never created earlier.
			if (licenseRequest == null)
			{
				licenseRequest = ygfxxc.rtdgut(licenseKey, options);
			}
			try
			{
				Logger.Log(ygfxxn.ukmwgd(13439), ConsoleColor.DarkYellow);
				using (var client = new HttpClient())
				{
					client.Timeout = dbfymt;
					// The body is licenseRequest.ldodsx(false), sent as UTF-8.
					var content = new StringContent(licenseRequest.ldodsx(false), Encoding.UTF8, ygfxxn.ukmwgd(13350));

					var endpointUrl = Environment.GetEnvironmentVariable(endpointVariableName) ?? defaultEndpointUrl;

					var request = new HttpRequestMessage
					{
						Method = HttpMethod.Post,
						RequestUri = new Uri(endpointUrl),
						Content = content
					};

					var response = await client.SendAsync(request).ConfigureAwait(false);
					Logger.Log(ygfxxn.ukmwgd(13371) + string.Format(ygfxxn.ukmwgd(13510), response.StatusCode), ConsoleColor.DarkYellow);
					// Only a success status code counts as valid; any exception, including a
					// timeout, also returns false.
					if (!response.IsSuccessStatusCode)
					{
						Logger.Log(ygfxxn.ukmwgd(13450), ConsoleColor.DarkYellow);
						return false;
					}
					return true;

				}
			}
			catch (Exception ex)
			{
				string message = ygfxwq.hdqlee(ex.Message, new Dictionary<string, string> { { defaultEndpointUrl, ygfxxn.ukmwgd(13651) } });
				Logger.Log(ygfxxn.ukmwgd(13612) + message + ygfxxn.ukmwgd(13801), ConsoleColor.DarkYellow);
				return false;
			}
		}

	}
}
