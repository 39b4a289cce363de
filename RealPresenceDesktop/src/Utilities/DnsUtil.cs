using System;
using System.Linq;
using DnsClient;
using DnsClient.Protocol;

namespace RealPresenceDesktop.Utilities
{
    /// <summary>
    /// DNS look-ups through the system's name servers.
    /// </summary>
    static class DnsUtil
    {
        /// <summary>
        /// Looks up the SRV records of a name such as "_cmaconfig._tcp.example.com" and gives the
        /// target and port of the preferred one (lowest priority, then highest weight). Returns
        /// false, with "" and -1, when there is no record or the look-up fails.
        /// </summary>
        public static bool GetSRVRecord(string name, out string address, out int port)
        {
            address = "";
            port = -1;
            try
            {
                LookupClient client = new LookupClient();
                IDnsQueryResponse response = client.Query(name, QueryType.SRV);
                SrvRecord record = response.Answers.SrvRecords().OrderBy(r => r.Priority).ThenByDescending(r => r.Weight).FirstOrDefault();
                if (record == null)
                {
                    LogManager.Info("DnsUtil: no SRV record for {0}", name);
                    return false;
                }
                address = record.Target.Value.TrimEnd('.');
                port = record.Port;
                return true;
            }
            catch (Exception ex)
            {
                LogManager.Error("DnsUtil: SRV look-up of {0} failed: {1}", name, ex.Message);
                return false;
            }
        }
    }
}
