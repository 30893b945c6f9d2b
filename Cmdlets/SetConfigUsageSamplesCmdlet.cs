/*
 * Updates the server's usage-sample settings from three optional values: Enable, PollingInterval
 * and RetentionPeriod. An omitted value is sent as -1. Supplied values are range-checked here
 * first, and a bad value returns its specific status before the SDK is called. BaseCmdlet turns
 * whatever status comes back into a terminating error unless it is Success.
 */
using System;
using System.Linq;
using System.Management.Automation;
using System.Security;
using System.Globalization;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.SDK;
using Obrotro.Licensing.Admin.Cmdlets.Base;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    /// <summary>
    /// Set-ConfigUsageSamples cmdlet
    /// This cmdlet updates UsageConfig containing usage information on License Server
    /// </summary>
    public abstract class SetConfigUsageSamplesCmdlet : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter(Mandatory = false)]
        public Nullable<bool> Enable { get; set; }

        [Parameter(Mandatory = false)]
        public Nullable<int> PollingInterval { get; set; }

        [Parameter(Mandatory = false)]
        public Nullable<int> RetentionPeriod { get; set; }

        [Parameter(Mandatory = false)]
        public string CertHash { get; set; }

        [Parameter(Mandatory = false)]
        public PSCredential Credentials { get; set; }

        /// <summary>
        /// Process method responsible for -
        ///  a) changing the values of the parameters from just true/false to 0/1 before invoking SDK logic.
        ///  b) perform validations of data like values within min-max range passed
        /// </summary>      
        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Set-ConfigUsageSamples: Entry");

            // Current value of the Enable parameter is boolean, so need to map it to integer.
            int enableInt = -1;
            // Enable maps true to 1 and false to 0, and stays -1 when the parameter is omitted.
            if (Enable.HasValue)
            {
                enableInt = Enable.Value == true ? 1 : 0;
            }

            // When given, the polling interval must lie between 5 and 1440 inclusive. For example,
            // 4 returns PollingIntervalLessThanMinValue, 1441 returns
            // PollingIntervalMoreThanMaxValue and 60 passes. An omitted interval stays -1 and
            // skips the check.
            int pollingIntervalInt = PollingInterval.HasValue ? PollingInterval.Value : -1;
            LicensingAdminStatus sdkStatus = LicensingAdminStatus.Success;
            if (PollingInterval.HasValue)
            {
                if (pollingIntervalInt < 5)
                {
                    sdkStatus = LicensingAdminStatus.PollingIntervalLessThanMinValue;
                    VerboseWriter(String.Format(CultureInfo.InvariantCulture, "Set-ConfigUsageSamples: Pooling Interval should be greater than or equal to {0} minutes {1}", 5, sdkStatus));
                    return ReturnRecord.CreateRecord(sdkStatus);
                }
                else if (pollingIntervalInt > 1440)
                {
                    sdkStatus = LicensingAdminStatus.PollingIntervalMoreThanMaxValue;
                    VerboseWriter(String.Format(CultureInfo.InvariantCulture, "Set-ConfigUsageSamples: Pooling Interval should be less than or equal to {0} minutes {1}", 1440, sdkStatus));
                    return ReturnRecord.CreateRecord(sdkStatus);
                }
            }

            // Only retention values from 1 to 29 are rejected; for example, 25 returns
            // RetentionPeriodLessThanMinValue. Values of 30 and above, 0, negatives and an omitted
            // value (-1) all go to the SDK, so a supplied -1 reaches it exactly like an omitted
            // one.
            int retentionPeriodInt = RetentionPeriod.HasValue ? RetentionPeriod.Value : -1;

            if ((RetentionPeriod.HasValue) && (retentionPeriodInt < 30) && (retentionPeriodInt > 0))
            {
                sdkStatus = LicensingAdminStatus.RetentionPeriodLessThanMinValue;
                VerboseWriter(String.Format(CultureInfo.InvariantCulture, "Set-ConfigUsageSamples: Retention period should be greater than or equal to {0} days {1}",
                    30, sdkStatus));
                return ReturnRecord.CreateRecord(sdkStatus);
            }

            // Credentials are read only after validation, so invalid input never reaches the SDK.
            // A missing credential becomes a null username and password.
            string username = null;
            SecureString securePass = null;
            if (Credentials != null)
            {
                username = Credentials.UserName;
                securePass = Credentials.Password;
            }
            // The three integers arrive as 1, 0 or -1 for Enable, then the interval or -1, then
            // the retention period or -1.
            sdkStatus = Sdklogic.SetConfigUsageSamples(AdminAddress, enableInt, pollingIntervalInt, retentionPeriodInt, CertHash, username, securePass);

            if (sdkStatus == LicensingAdminStatus.Success)
            {
                VerboseWriter(String.Format(CultureInfo.InvariantCulture, "Set-ConfigUsageSamples: Succeeded  {0}", sdkStatus));
            }
            else
            {
                VerboseWriter(String.Format(CultureInfo.InvariantCulture, "Set-ConfigUsageSamples: Failed {0}", sdkStatus));
            }

            return ReturnRecord.CreateRecord(sdkStatus);
        }
    }
}
