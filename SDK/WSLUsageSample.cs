/*
 * Copies one client usage sample: its time, its count and its overdraft figures.
 */
using System;

namespace Obrotro.Licensing.Admin.SDK
{

    public class WSLUsageSample
    {
        public DateTime? Datetime { get; set; }
        public int TotalLicensesIncludingOverDraft { get; set; }
        public int OverdraftLicenses { get; set; }
        public int Count { get; set; }
        
        public WSLUsageSample(WSL.SDK.Client.UsageSample usgSample)
        {
            this.Datetime = usgSample.Datetime;
            this.Count = usgSample.Count;
            // TotalLicensesIncludingOverDraft is filled from the client's
            // AvailableLicensesIncludingDraft, so the same value carries different names on each
            // side.
            this.TotalLicensesIncludingOverDraft = usgSample.AvailableLicensesIncludingDraft;
            this.OverdraftLicenses = usgSample.OverdraftLicenses;
        }
    }
}
