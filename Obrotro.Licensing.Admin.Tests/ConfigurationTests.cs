using Xunit;

namespace Obrotro.Licensing.Admin.Tests
{
    public class ConfigurationTests
    {
        private const string A = LicenseServer.Address;

        private const string Config = "$c = Get-LicConfigUsageSamples " + A + "; $c.Enabled, $c.PollingInterval, $c.RetentionPeriod, " +
            "$c.EarliestSampleTime.ToString('yyyy-MM-dd HH:mm'), $c.LatestSampleTime.ToString('yyyy-MM-dd HH:mm') -join '|'";

        [Fact]
        public void UsageSamplingSettingsAreStored()
        {
            using (var server = new LicenseServer())
            {
                // The sample data starts enabled, with interval 60 and period 180, and has samples
                // from 2026-11-01 08:00 to 2026-11-03 08:00.
                Assert.Equal("True|60|180|2026-11-01 08:00|2026-11-03 08:00", server.Run(Config));

                server.Run("Set-LicConfigUsageSamples " + A + " -PollingInterval 30");
                // Setting only the interval leaves the flag, the period and the sample range as
                // they were.
                Assert.Equal("True|30|180|2026-11-01 08:00|2026-11-03 08:00", server.Run(Config));

                server.Run("Set-LicConfigUsageSamples " + A + " -Enable $false -RetentionPeriod 365");
                // With a single sample line, the earliest and latest sample times are the same:
                // 2026-12-01 10:30.
                server.SetData("samples.txt", "2026-12-01T10:30:00Z|OVD_ADV_UD|100|0|44\n");
                Assert.Equal("False|||2026-12-01 10:30|2026-12-01 10:30", server.Run(Config));

                server.Run("Set-LicConfigUsageSamples " + A + " -Enable $true");
                // Re-enabling shows 30 and the 365 set while disabled. The values were kept while
                // sampling was off, not reset.
                Assert.Equal("True|30|365|2026-12-01 10:30|2026-12-01 10:30", server.Run(Config));
            }
        }

        [Fact]
        public void UsageSamplingRefusesIntervalsAndPeriodsOutOfRange()
        {
            using (var server = new LicenseServer())
            {
                // The interval refuses 4 and 1441, and the period refuses 29. Each comes back with
                // its own status.
                Assert.Equal("PollingIntervalLessThanMinValue", server.Error("Set-LicConfigUsageSamples " + A + " -PollingInterval 4"));
                Assert.Equal("PollingIntervalMoreThanMaxValue", server.Error("Set-LicConfigUsageSamples " + A + " -PollingInterval 1441"));
                Assert.Equal("RetentionPeriodLessThanMinValue", server.Error("Set-LicConfigUsageSamples " + A + " -RetentionPeriod 29"));
                Assert.Equal("True|60|180|2026-11-01 08:00|2026-11-03 08:00", server.Run(Config));
            }
        }

        [Fact]
        public void CEIPOptionIsStored()
        {
            using (var server = new LicenseServer())
            {
                string get = "(Get-LicCEIPOption " + A + ").CEIPOption";

                // Get returns the short forms Unid, Diag and None. Set takes full names in any
                // case, as "none" shows.
                Assert.Equal("Unid", server.Run(get));
                server.Run("Set-LicCEIPOption " + A + " -CEIPOption Diagnostic");
                Assert.Equal("Diag", server.Run(get));
                server.Run("Set-LicCEIPOption " + A + " -CEIPOption none");
                Assert.Equal("None", server.Run(get));
                // "Anonymous" is not an accepted name. The anonymous level is reached only through
                // "Unidentified".
                Assert.Equal("InvalidCEIPOption", server.Error("Set-LicCEIPOption " + A + " -CEIPOption Anonymous"));
            }
        }

        [Fact]
        public void SARenewalOptionIsStored()
        {
            using (var server = new LicenseServer())
            {
                string get = "(Get-LicSARenewalOptions " + A + ").SARenewalOption";

                // Notify is the stored default. -Option is matched regardless of case, as "manual"
                // shows.
                Assert.Equal("Notify", server.Run(get));
                server.Run("Set-LicSARenewalOptions " + A + " -Option manual");
                Assert.Equal("Manual", server.Run(get));
                server.Run("Set-LicSARenewalOptions " + A + " -Option Install");
                Assert.Equal("Install", server.Run(get));
                Assert.Equal("InvalidSARenewalOption", server.Error("Set-LicSARenewalOptions " + A + " -Option Aggressive"));
            }
        }

        [Fact]
        public void UsageDetailsOfAProductEditionModel()
        {
            using (var server = new LicenseServer())
            {
                // One product edition model can return both a User and a Device row, each with its
                // own SA date and name.
                Assert.Equal(
                    new[] { "OVD_ADV_UD|User|2027.0131|OBROTRO\\alice", "OVD_ADV_UD|Device|2027.0131|kiosk-07" },
                    server.RunLines("Get-LicUsageDetails " + A + " -ProductEditionModel OVD_ADV_UD | ForEach-Object { $_.PEM, $_.LicenseModelType, $_.SADate, $_.Name -join '|' }"));
            }
        }

        [Fact]
        public void HistoricalUsageGroupsTheSamplesByPool()
        {
            using (var server = new LicenseServer())
            {
                // Each pool prints its PEM, its start dates, its expiration dates joined by a
                // space, and its samples as MM-dd HH:mm=count joined by commas.
                string pools = "$h.LicPoolUsage | ForEach-Object { '{0}|{1}|{2}|{3}' -f $_.LicPool.ProductEditionModel, $_.LicPool.StartDates, " +
                    "(($_.LicPool.ExpirationDates | ForEach-Object { $_.ToString('yyyy-MM-dd') }) -join ' '), (($_.UsgSampleList | ForEach-Object { $_.Datetime.ToString('MM-dd HH:mm') + '=' + $_.Count }) -join ',') }";

                // 17 is the length of a MAC address written as six hex pairs with separators.
                string[] all = server.RunLines("$h = Get-LicHistoricalUsage " + A + " -SADate 2026.1201; $h.LSVersion; $h.MacAddress.Length; " + pools);
                // Samples are grouped under their pool in time order. A pool can carry two
                // expiration dates.
                Assert.Equal(
                    new[] { "11.19.5.1", "17", "OVA_PREM_CCU|15-Jan-2026|2027-12-31 2028-06-30|11-01 08:00=35,11-01 09:00=52,11-03 08:00=61", "OVD_ADV_UD|10-Mar-2026|2028-03-15|11-02 08:00=40" },
                    all);

                // A start of 08:30 drops the 08:00 sample, and an end of 11-02 00:00 drops the
                // 11-03 one. The OVA_*_CCU wildcard removes the OVD pool entirely.
                Assert.Equal(
                    "OVA_PREM_CCU|15-Jan-2026|2027-12-31 2028-06-30|11-01 09:00=52",
                    server.Run("$h = Get-LicHistoricalUsage " + A + " -SADate 2026.1201 -Products OVA_*_CCU -StartDate ([datetime]'2026-11-01T08:30:00Z') -EndDate ([datetime]'2026-11-02T00:00:00Z'); " + pools));
            }
        }

        [Fact]
        public void HistoricalUsageRefusesBadRequests()
        {
            using (var server = new LicenseServer())
            {
                // A start after the end is refused, and so is a PEM with a fourth part. The SA
                // date must be yyyy.MMdd, so dashes are refused.
                Assert.Equal("InvalidStartDateOrEndDate", server.Error("Get-LicHistoricalUsage " + A + " -SADate 2026.1201 -StartDate 2026-11-03 -EndDate 2026-11-01"));
                Assert.Equal("InvalidProductEditionModelFormat", server.Error("Get-LicHistoricalUsage " + A + " -SADate 2026.1201 -Products OVA_PREM_CCU_X"));
                Assert.Equal("InvalidSADateFormat", server.Error("Get-LicHistoricalUsage " + A + " -SADate 2026-12-01"));
            }
        }

        [Fact]
        public void AlertsWithinTheThresholdAreEchoedWithTheRequest()
        {
            using (var server = new LicenseServer())
            {
                string alerts = " | ForEach-Object { '{0}|{1}|{2}|{3}|{4}' -f $_.ProductEditionModel, $_.BurninDate, $_.MetaData, $_.FilterThreshold, " +
                    "(($_.AlertList | ForEach-Object { $_.TypeCode + '=' + $_.Level + ':' + $_.Description.Title }) -join ',') }";

                // Without options, the reply echoes a threshold of 90 and empty metadata, and both
                // alerts come back.
                Assert.Equal(
                    "OVA_PREM_CCU|2026.1201||90|SA_EXPIRING=Alert:Subscription Advantage expires soon,OVERDRAFT_IN_USE=Alarm:Overdraft licenses in use",
                    server.Run("Get-LicAlerts " + A + " -ProductEditionModel OVA_PREM_CCU -SADate 2026.1201" + alerts));
                // A threshold of 10 keeps only OVERDRAFT_IN_USE. The request's metadata and
                // threshold are echoed, and -Locale de localizes the title.
                Assert.Equal(
                    "OVA_PREM_CCU|2026.1201|host=ws01|10|OVERDRAFT_IN_USE=Alarm:Überziehungslizenzen in Verwendung",
                    server.Run("Get-LicAlerts " + A + " -ProductEditionModel OVA_PREM_CCU -SADate 2026.1201 -FilterThreshold 10 -MetaData host=ws01 -Locale de" + alerts));
                // Day-month-year order is refused just like dashes.
                Assert.Equal("InvalidSADateFormat", server.Error("Get-LicAlerts " + A + " -ProductEditionModel OVA_PREM_CCU -SADate 01-12-2026"));
            }
        }

        [Fact]
        public void LocalizedNamesFallToEnglish()
        {
            using (var server = new LicenseServer())
            {
                string names = "; ($n.Features | ForEach-Object { $_.FeatureName + '=' + $_.ProductNameandEdition + '/' + $_.ModelName }) -join ','; " +
                    "($n.LicenseTypes | ForEach-Object { $_.TypeName + '=' + $_.FriendlyName }) -join ','";

                // de-AT picks German by its first two letters. Names with no German text, such as
                // Advanced or Server, stay English.
                Assert.Equal(
                    new[] { "OVA_PREM_CCU=Obrotro Virtuelle Apps Premium/Gleichzeitig,OVD_ADV_UD=Obrotro Virtual Desktops Advanced/Benutzer/Gerät,OSG_STD_SRV=Obrotro Secure Gateway Standard/Server", "Retail=Einzelhandel,Subscription=Abonnement,Evaluation=Testversion" },
                    server.RunLines("$n = Get-LicLocalizedNames " + A + " -Locale de-AT" + names));
                // Without -Locale every name is English.
                Assert.Equal(
                    new[] { "OVA_PREM_CCU=Obrotro Virtual Apps Premium/Concurrent,OVD_ADV_UD=Obrotro Virtual Desktops Advanced/User/Device,OSG_STD_SRV=Obrotro Secure Gateway Standard/Server", "Retail=Retail,Subscription=Subscription,Evaluation=Evaluation" },
                    server.RunLines("$n = Get-LicLocalizedNames " + A + names));
            }
        }
    }
}
