/*
 * Converts a client historical-usage record into local objects. It copies the version, the MAC
 * address and the sample date range, then wraps each license pool usage in a WSLLicensePoolUsage,
 * which in turn wraps its pool and samples.
 */
using System;

namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLHistoricalUsage
    {
        public string LSVersion { get; set; }
        public string MacAddress { get; set; }
        public DateTime? EarliestDateOfSample { get; set; }
        public DateTime? MostRecentDateOfSample { get; set; }
        public WSLLicensePoolUsage[] LicPoolUsage { get; set; }
        public WSLHistoricalUsage(WSL.SDK.Client.HistoricalUsage hisUsg)
        {
            this.LSVersion = hisUsg.LSVersion;
            this.MacAddress = hisUsg.MacAddress;
            this.EarliestDateOfSample = hisUsg.EarliestDateOfSample;
            this.MostRecentDateOfSample = hisUsg.MostRecentDateOfSample;
            // The array is sized from LicPoolUsage.Count and filled in enumeration order, so an
            // empty list gives an empty array.
            this.LicPoolUsage = new WSLLicensePoolUsage[hisUsg.LicPoolUsage.Count];
            int i = 0;
            foreach (WSL.SDK.Client.LicensePoolUsage licpool in hisUsg.LicPoolUsage)
            {
                this.LicPoolUsage[i++] = new WSLLicensePoolUsage(licpool);
            }
        }
    }
    
}
