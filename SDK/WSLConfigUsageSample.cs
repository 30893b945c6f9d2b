/*
 * Copies a client usage-sample configuration into a settable object that holds the same values.
 */
using System;

namespace Obrotro.Licensing.Admin.SDK
{

    public class WSLConfigUsageSample
    {
        public bool Enabled { get; set; }
        public int? PollingInterval { get; set; }
        public int? RetentionPeriod { get; set; }
        public DateTime? EarliestSampleTime { get; set; }
        public DateTime? LatestSampleTime { get; set; }

        public WSLConfigUsageSample(WSL.SDK.Client.ConfigUsageSample config) 
        {
            // IsEnabled becomes Enabled, and EarliestSampleDate and LatestSampleDate become
            // EarliestSampleTime and LatestSampleTime. The interval, the period and both times are
            // nullable, so each may hold no value.
            this.Enabled = config.IsEnabled;
            this.PollingInterval = config.PollingInterval;
            this.RetentionPeriod = config.RetentionPeriod;
            this.EarliestSampleTime = config.EarliestSampleDate;
            this.LatestSampleTime = config.LatestSampleDate;
        }
    }
}
