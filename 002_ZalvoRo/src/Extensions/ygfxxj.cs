using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Reflection;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Text;

namespace ZalvoRo.Extensions
{
    /// <summary>
    /// Handles tracking and 
    /// delivery of product usage
    /// </summary>
    internal class ygfxxj : IDisposable
    {
        // name of the environment variable overriding the endpoint
        static readonly string endpointVariable = ygfxxn.ukmwgd(1128);

        // default endpoint
        static readonly string defaultEndpoint = ygfxxn.ukmwgd(1107);

        private string source;
        private ygfxmk license;

        public string kaeucp 
        { 
            get => source;
            
            set
            {
                // update all child records
                lock (syncRoot)
                {
                    foreach (var item in records.Values)
                    {
                        item.wjrwau = value;
                    }
                }
                source = value;
            }
        }

        // licensing 
        public ygfxmk kaeucq
        { 
            get => license;
            
            set
            {
                // update all child records
                lock (syncRoot)
                {
                    foreach (var item in records.Values)
                    {
                        // A null license leaves empty strings rather than nulls in the record.
                        item.mdhywx = value?.wmhxsy ?? "";
                        // A name without a version component yields an empty string.
                        item.mdhywy = value != null
                        ? new AssemblyName(value.wmhxsw.FullName ?? "").Version?.ToString() ?? ""
                        : "";
                    }
                }
                license = value;
            }
        }

        // request timeout
        private TimeSpan timeout = TimeSpan.FromSeconds(10);
        public TimeSpan kaeucr
        { 
            get => timeout;
            set
            {
                ObmerenSoftware.Logger.Log(ygfxxn.ukmwgd(17) + string.Format(ygfxxn.ukmwgd(189), value.TotalSeconds), ConsoleColor.DarkYellow);
                timeout = value;
            }
        }
        
        // milliseconds between collecting the records
        private int collectInterval = 30 * 1000; // 30 seconds
        public decimal kaeucs
        {
            // Decimal division, so 1500 ms reads back as 1.5.
            get => collectInterval / 1000m;
            set
            {
                ObmerenSoftware.Logger.Log(string.Format(ygfxxn.ukmwgd(129), value), ConsoleColor.DarkYellow);
                // The fraction below one millisecond is truncated, so 2.5 becomes 2500 and 0.0004
                // becomes 0; a value beyond the int range throws OverflowException from the cast.
                collectInterval = (int)(value * 1000);
                // Before start the timer is null and only the field changes; the new interval then
                // takes effect when the timer is created.
                collectTimer?.Change(collectInterval, collectInterval);
            }
        }

        // milliseconds between deliveries
        private int deliveryInterval = 5 * 60 * 1000; // 5 minutes

        // timer delivering the collected payloads
        private Timer? deliveryTimer;

        // timer collecting the records
        private Timer? collectTimer;

        // time between each delivery
        public decimal kaeuct
        {
            // Also decimal division, so the 5 minute default reads back as 300.
            get => deliveryInterval / 1000m;
            set
            {
                ObmerenSoftware.Logger.Log(string.Format(ygfxxn.ukmwgd(327), value), ConsoleColor.DarkYellow);
                // As with the collect interval, the cast truncates below one millisecond and
                // throws when the result exceeds the int range.
                deliveryInterval = (int)(value * 1000);
                deliveryTimer?.Change(deliveryInterval, deliveryInterval);
            }
        }

        /// <summary>
        /// start tracking
        /// </summary>
        public void sqwbtg(string source, ygfxmk license) 
        {
            // store data
            kaeucp = source;
            // Both setters also rewrite any records that already exist, so a restart relabels
            // counts gathered under the previous source and license.
            kaeucq = license;
            ObmerenSoftware.Logger.Log(string.Concat(new[]
            {
                ygfxxn.ukmwgd(266),
                license?.wmhxsy,
                ygfxxn.ukmwgd(497),
                string.Format(ygfxxn.ukmwgd(509), kaeucs),
                string.Format(ygfxxn.ukmwgd(610), kaeuct),
                string.Format(ygfxxn.ukmwgd(581), kaeucr.Seconds),
                ygfxxn.ukmwgd(745)
            }), ConsoleColor.DarkYellow);

            // deliver what is pending
            DeliverAsync();

            // timer collecting the records
            StartCollectTimer();

            // timer to call the api
            StartDeliveryTimer();
        }

        // caching for heirarchical tracking
        private readonly object syncRoot = new object();
        /// <summary>
        /// Keyed by declaring type, method name and suffix; every access goes through syncRoot.
        /// </summary>
        private readonly Dictionary<string, ygfxxb> records = new Dictionary<string, ygfxxb>();

        /// <summary>
        /// dispose of the timers
        /// and collect the remaining records
        /// </summary>
        public void sqwbth() 
        {
            // The delivery timer is cleared first, so calls to sqwbti made after this point return
            // early and add nothing.
            if (deliveryTimer != null) 
            {
                deliveryTimer.Dispose();
                // Nulling the fields makes a second call skip disposal and lets start create fresh
                // timers.
                deliveryTimer = null;
            }
            if (collectTimer != null) 
            {
                collectTimer.Dispose();
                collectTimer = null;
            }

            // process remaining list
            Collect();
        }

        // get a tracking object from cache
        // and increment the use count for the invocation
        public void sqwbti(System.Reflection.MethodBase method, string suffix = "") 
        {
            // not started? do nothing...
            if (deliveryTimer == null) return;

            // invocation key
            string key = GetInvocationKey(method) + suffix;

            // catalog the call
            lock (syncRoot)
            {
                // check for existing record
                if (records.TryGetValue(key, out ygfxxb record))
                {
                    // yes, update record
                    record.homtqu++;
                }
                else 
                {
                    // add record
                    records.Add(key, new ygfxxb(kaeucp, key, kaeucq));
                }
            }
        }

        /// <summary>
        /// get the current count of 
        /// calls for this invocation
        /// </summary>
        public int sqwbtj(string key) 
        {
            lock (syncRoot)
            {
                // An unknown key reports zero.
                return records.TryGetValue(key, out var record) ? record.homtqu : 0;
            }
        }

        // dispose of the timers
        public void Dispose()
        {
            // Disposal stops both timers and collects whatever is still counted.
            sqwbth();
        }

        // start the timer delivering the payloads
        private void StartDeliveryTimer()
        {
            // check for existing timer
            if (deliveryTimer == null)
            {
                // The first tick comes one full interval after start; anything pending at start is
                // handled by the explicit delivery call instead.
                deliveryTimer = new Timer(OnDeliver, null, deliveryInterval, deliveryInterval);
            }
        }

        // start the timer collecting the records
        private void StartCollectTimer()
        {
            if (collectTimer == null)
            {
                collectTimer = new Timer(OnCollect, null, collectInterval, collectInterval);
            }
        }

        // key of the invoked method
        private static string GetInvocationKey(MethodBase invocation)
        {
            return invocation.DeclaringType.FullName + ygfxxn.ukmwgd(767) + invocation.Name;
        }

        // collect timer elapsed
        private void OnCollect(object? state)
        {
            ObmerenSoftware.Logger.Log(ygfxxn.ukmwgd(649), ConsoleColor.DarkYellow);

            Collect();
        }

        // delivery timer elapsed
        private void OnDeliver(object? state)
        {
            // send
            DeliverAsync();
        }

        // gather the used records into a payload
        // and clear the collection
        private void Collect()
        {
            ObmerenSoftware.Logger.Log(ygfxxn.ukmwgd(862), ConsoleColor.DarkYellow);

            if (records.Count == 0) return;

            // Exceptions are logged and swallowed so a timer callback or disposal never throws;
            // records cleared before a failure are not restored.
            try
            {
                // prepare remote data
                ApiUsage payload;

                // cache copy lock
                lock (syncRoot)
                {
                    // skip records with no activity
                    var used = records.Values.Where(p => p.homtqu > 0).ToList();

                    // assemble the payload
                    payload = new ApiUsage(kaeucp, license?.wmhxsy, used);

                    // clear the collection
                    records.Clear();
                }
                
                payload.kctpnl();

                ObmerenSoftware.Logger.Log(ygfxxn.ukmwgd(777) + payload.fnignm + ygfxxn.ukmwgd(1004), ConsoleColor.DarkYellow);
            }
            catch (Exception ex)
            {
                ObmerenSoftware.Logger.Log(ygfxxn.ukmwgd(1000) + ex.Message + ygfxxn.ukmwgd(1004), ConsoleColor.DarkYellow);
            }
        }
        
        /// <summary>
        /// manage checking and sending 
        /// data to remote service
        /// </summary>
        private async Task DeliverAsync()
        {
            ObmerenSoftware.Logger.Log(ygfxxn.ukmwgd(1248), ConsoleColor.DarkYellow);

            // skip empty cache
            var pending = ygfxxe<ApiUsage>.kctpni();
            if (pending.Count == 0) return;

            // Payloads are sent one at a time, each awaited before the next.
            foreach (var payload in pending.Where(p => p.ApiUsageDataList != null))
            {
                // successful delivery
                if (await SendAsync(payload).ConfigureAwait(false))
                {
                    // kctpns runs only after a 2xx response; a failed payload is left as it is.
                    payload.kctpns();
                }
            }
        }
        
        /// <summary>
        /// remote delivery
        /// </summary>
        private async Task<bool> SendAsync(ApiUsage payload)
        {
            ObmerenSoftware.Logger.Log(string.Concat(ygfxxn.ukmwgd(14535), payload.fnignm, ygfxxn.ukmwgd(14958)), ConsoleColor.DarkYellow);

            // nothing to send
            if (payload.ApiUsageDataList == null) 
            {
                ObmerenSoftware.Logger.Log(ygfxxn.ukmwgd(14881), ConsoleColor.DarkYellow);
                return true;
            }

            // A timeout surfaces as an exception here and is reported as a failed send.
            try
            {
                // prepare data
                var data = ygfxxa<ygfxxb>.ldodsy(payload.ApiUsageDataList, false);

                // delivery service
                using (var client = new HttpClient())
                {
                    // timeout
                    client.Timeout = kaeucr;

                    // prepare remote call
                    var content = new StringContent(data, Encoding.UTF8, ygfxxn.ukmwgd(14865));
                    
                    // post request
                    var url = Environment.GetEnvironmentVariable(endpointVariable) ?? defaultEndpoint;
                    // The variable is read on every send, so changing it takes effect without
                    // restarting; when it is unset the default is used.
                    var response = await client.PostAsync(url, content).ConfigureAwait(false);

                    ObmerenSoftware.Logger.Log(string.Concat(ygfxxn.ukmwgd(15044), string.Format(ygfxxn.ukmwgd(15027), response.StatusCode)), ConsoleColor.DarkYellow);

                    // Only 2xx status codes count as delivered.
                    if (response.IsSuccessStatusCode == false)
                    {
                        ObmerenSoftware.Logger.Log(ygfxxn.ukmwgd(15039), ConsoleColor.DarkYellow);
                        return false;
                    }

                    ObmerenSoftware.Logger.Log(ygfxxn.ukmwgd(15211), ConsoleColor.DarkYellow);
                    return true;
                }
            }
            catch (Exception e) 
            {
                var comment = ygfxwq.hdqlee(e.Message,
                    new Dictionary<string, string>
                    {
                        { defaultEndpoint, ygfxxn.ukmwgd(15193) }
                    });
                
                ObmerenSoftware.Logger.Log(string.Concat(ygfxxn.ukmwgd(15154), comment, ygfxxn.ukmwgd(15318)), ConsoleColor.DarkYellow);
                // Every failure, including a timeout, reports false, so the caller never calls
                // kctpns for this payload.
                return false;
            }
        }
    }
}
