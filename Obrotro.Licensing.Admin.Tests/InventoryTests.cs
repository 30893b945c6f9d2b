/*
 * Checks the inventory, activation, license-file import, entitlement, allocation and renewal
 * cmdlets against each test's own copy of the sample data. Most tests project each returned object
 * to a pipe-joined line in pwsh and compare it with an expected string, and failures are read as
 * the exception message through LicenseServer.Error. Tests that change data, such as removing
 * activations, allocating licenses or installing renewals, read the result back through the
 * listing cmdlets in a later pwsh, so they rely on the change being written to the data folder and
 * on the sample's pools, access codes and fulfillments.
 */
using System.IO;
using Xunit;

namespace Obrotro.Licensing.Admin.Tests
{
    public class InventoryTests
    {
        private const string A = LicenseServer.Address;

        /// <summary>
        /// Appended to a Get-LicInventory call, prints one line per pool with the fields in this
        /// fixed order joined by |; explicit date patterns keep the expected strings independent of
        /// culture.
        /// </summary>
        private const string Pool = " | ForEach-Object { $_.LicenseProductName, $_.LicenseEdition, $_.LicenseModel, $_.LocalizedLicenseModel, $_.LicenseType, " +
            "$_.LicenseSubscriptionAdvantageDate.ToString('yyyy-MM-dd'), $_.LicenseExpirationDate.ToString('yyyy-MM-dd HH:mm'), $_.LicensesInUse, $_.LicensesAvailable, $_.LicenseOverdraft -join '|' }";

        [Fact]
        public void InventoryListsThePoolsInTheInvariantCulture()
        {
            using (var server = new LicenseServer())
            {
                // The sample holds four pools and only the first and last are checked in full;
                // with no -Locale, LicenseModel and LocalizedLicenseModel read the same.
                string[] pools = server.RunLines("Get-LicInventory " + A + Pool);

                Assert.Equal(4, pools.Length);
                Assert.Equal("Obrotro Virtual Apps|Premium|Concurrent|Concurrent|Retail|2027-06-30|2027-12-31 23:59|12|88|10", pools[0]);
                Assert.Equal("Obrotro Secure Gateway|Standard|Server|Server|Evaluation|2026-12-31|2027-02-01 23:59|1|4|0", pools[3]);
            }
        }

        [Fact]
        public void InventoryCountsASharedSerialNumberOnce()
        {
            using (var server = new LicenseServer())
            {
                // With -CheckForSameSerialNumber the four pools count as three, since two share a
                // serial number; @() makes Count work even when a single object comes back.
                Assert.Equal("3", server.Run("@(Get-LicInventory " + A + " -CheckForSameSerialNumber).Count"));
            }
        }

        [Fact]
        public void InventoryNamesAreLocalizedWhereTheDataHasThem()
        {
            using (var server = new LicenseServer())
            {
                // With -Locale de-DE the localized fields switch to German where the data has a
                // translation and keep the English text otherwise, as the first pool's product
                // name shows.
                string[] names = server.RunLines("Get-LicInventory " + A + " -Locale de-DE | ForEach-Object { $_.LocalizedLicenseProductName, $_.LicenseLocalizedEdition, $_.LocalizedLicenseModel, $_.LocalizedLicenseType -join '|' }");

                Assert.Equal("Obrotro Virtual Apps|Premium-Edition|Gleichzeitig|Einzelhandel", names[0]);
                // The third pool has a localized product name and model, while its edition stays
                // Advanced.
                Assert.Equal("Obrotro Virtuelle Desktops|Advanced|Benutzer/Gerät|Abonnement", names[2]);
            }
        }

        [Fact]
        public void NoPoolsMeansNoInventory()
        {
            using (var server = new LicenseServer())
            {
                // An empty inventory.txt leaves no pools, and Get-LicInventory then fails with
                // NoInventory instead of returning nothing.
                server.SetData("inventory.txt", string.Empty);

                Assert.Equal("NoInventory", server.Error("Get-LicInventory " + A));
            }
        }

        [Fact]
        public void LasInventoryListsTheActivatedPools()
        {
            using (var server = new LicenseServer())
            {
                // Each line shows the French model name, the expiration date, the subscription
                // advantage date in a yyyy.MMdd form such as 2027.0630, and the VendorString
                // naming the activation (LAS_ID) and its PEM.
                string[] pools = server.RunLines("Get-LicLasInventory " + A + " -Locale fr | ForEach-Object { $_.LocalizedLicenseModel, $_.LicenseExpirationDate.ToString('yyyy-MM-dd'), $_.LicenseSubscriptionAdvantageDate.ToString('yyyy.MMdd'), $_.VendorString -join '|' }");

                // Three activated pools: two under las01 and one under las02, as the removal test
                // below shows.
                Assert.Equal(3, pools.Length);
                Assert.Equal("Simultané|2027-12-31|2027.0630|LAS_ID=las01.obrotro.example;PEM=OVA_PREM_CCU", pools[0]);
                // A model with no French translation keeps its English name, as User/Device shows.
                Assert.Equal("User/Device|2028-03-15|2027.0131|LAS_ID=las01.obrotro.example;PEM=OVD_ADV_UD", pools[1]);
            }
        }

        [Fact]
        public void RemovingAnActivationTakesItsPoolsAway()
        {
            using (var server = new LicenseServer())
            {
                string vendors = "(Get-LicLasInventory " + A + ").VendorString";

                // With -Pem only that pool of the activation goes; the same PEM under las02 and
                // las01's other pool remain.
                server.Run("Remove-LicLasActivation " + A + " -UniqueId las01.obrotro.example -Pem OVA_PREM_CCU");
                Assert.Equal(
                    new[] { "LAS_ID=las01.obrotro.example;PEM=OVD_ADV_UD", "LAS_ID=las02.obrotro.example;PEM=OVA_PREM_CCU" },
                    server.RunLines(vendors));

                // Without -Pem every remaining pool of las01 goes, leaving las02's single pool,
                // which Run returns as one line.
                server.Run("Remove-LicLasActivation " + A + " -UniqueId las01.obrotro.example");
                Assert.Equal("LAS_ID=las02.obrotro.example;PEM=OVA_PREM_CCU", server.Run(vendors));

                // A removed activation, and a PEM that an existing activation does not have, both
                // fail with ActivationNotFound.
                Assert.Equal("ActivationNotFound", server.Error("Remove-LicLasActivation " + A + " -UniqueId las01.obrotro.example"));
                Assert.Equal("ActivationNotFound", server.Error("Remove-LicLasActivation " + A + " -UniqueId las02.obrotro.example -Pem OVD_ADV_UD"));
            }
        }

        [Fact]
        public void ImportedLicenseFileLandsInTheServersLicenses()
        {
            using (var server = new LicenseServer())
            {
                // Writing the file into the data folder has it deleted with the copy; the import
                // stores it under licenses with the same file name.
                string file = Path.Combine(server.DataFolder, "incoming.lic");
                File.WriteAllText(file, "SERVER this_host ANY\nVENDOR obrotro\n");

                server.Run("Import-LicLicenseFile " + A + " -FileName '" + file + "'");
                // The import copies the content unchanged, line endings included.
                Assert.Equal("SERVER this_host ANY\nVENDOR obrotro\n", server.Data("licenses/incoming.lic"));

                File.WriteAllText(file, "INCREMENT OVA_PREM_CCU obrotro 2027.0630\n");
                // A second import under the same name fails with FileAlreadyExists unless
                // -Overwrite is given, which replaces the content.
                Assert.Equal("FileAlreadyExists", server.Error("Import-LicLicenseFile " + A + " -FileName '" + file + "'"));
                server.Run("Import-LicLicenseFile " + A + " -FileName '" + file + "' -Overwrite");
                Assert.Equal("INCREMENT OVA_PREM_CCU obrotro 2027.0630\n", server.Data("licenses/incoming.lic"));
            }
        }

        [Fact]
        public void ImportRefusesMissingEmptyAndForeignFiles()
        {
            using (var server = new LicenseServer())
            {
                string empty = Path.Combine(server.DataFolder, "empty.lic"), text = Path.Combine(server.DataFolder, "license.txt");
                File.WriteAllText(empty, string.Empty);
                File.WriteAllText(text, "VENDOR obrotro\n");

                // Each refusal has its own status: an empty file, a path that does not exist and
                // an extension other than .lic; the missing path keeps the .lic ending so it is
                // not refused for its extension.
                Assert.Equal("EmptyLicenseFile", server.Error("Import-LicLicenseFile " + A + " -FileName '" + empty + "'"));
                Assert.Equal("FileNotFound", server.Error("Import-LicLicenseFile " + A + " -FileName '" + empty + ".missing.lic'"));
                Assert.Equal("InvalidLicenseFileExtension", server.Error("Import-LicLicenseFile " + A + " -FileName '" + text + "'"));
            }
        }

        [Fact]
        public void EntitlementsOfAnAccessCodeComeWithASession()
        {
            using (var server = new LicenseServer())
            {
                // Prints each entitlement with its totals, purchase date and a comma-joined
                // FeatureCode=FeatureName list; the inner -join runs first inside its parentheses.
                string[] entitlements = server.RunLines("Get-LicEntitlements " + A + " -AccessCode LA-0001-1234 | ForEach-Object { $_.EntitlementId, $_.LicensesTotal, $_.LicensesAvailable, " +
                    "$_.EntitlementPurchaseDate.ToString('yyyy-MM-dd'), (($_.FeatureList | ForEach-Object { $_.FeatureCode + '=' + $_.FeatureName }) -join ',') -join '|' }");

                Assert.Equal(new[] { "ENT-100|100|60|2026-01-15|OVA_PREM_CCU=Virtual Apps Premium,OVA_SESSION=Session Recording", "ENT-101|10|10|2026-02-01|OSG_STD_SRV=Secure Gateway Standard" }, entitlements);
                // An access code the data does not have fails with LACNotFound.
                Assert.Equal("LACNotFound", server.Error("Get-LicEntitlements " + A + " -AccessCode LA-9999-0000"));
            }
        }

        [Fact]
        public void AllocationTakesFromTheAvailableCount()
        {
            using (var server = new LicenseServer())
            {
                // $s is a pwsh variable and each Run starts a new pwsh, so the session lookup has
                // to be in the same script as the allocation.
                string session = "$s = (Get-LicEntitlements " + A + " -AccessCode LA-0001-1234)[0].EntitlementSessionId; ";

                server.Run(session + "New-LicAllocation " + A + " -EntitlementId ENT-100 -Count 15 -SessionId $s");

                // 60 available minus 15 allocated leaves 45, read back in a new pwsh.
                Assert.Equal("45", server.Run("(Get-LicEntitlements " + A + " -AccessCode LA-0001-1234)[0].LicensesAvailable"));
            }
        }

        [Fact]
        public void AllocationRefusesBadSessionsAndCounts()
        {
            using (var server = new LicenseServer())
            {
                string session = "$s = (Get-LicEntitlements " + A + " -AccessCode LA-0001-1234)[0].EntitlementSessionId; ";

                // A session id not obtained from Get-LicEntitlements fails with InvalidSession.
                Assert.Equal("InvalidSession", server.Error("New-LicAllocation " + A + " -EntitlementId ENT-100 -Count 1 -SessionId 0000"));
                // These use try/catch inline instead of Error because the session line must come
                // first in the same script; an unknown entitlement, a count of 0 and a count of
                // 61, one above the 60 available, all give InvalidCount.
                Assert.Equal("InvalidCount", server.Run(session + "try { New-LicAllocation " + A + " -EntitlementId ENT-200 -Count 1 -SessionId $s } catch { $_.Exception.Message }"));
                Assert.Equal("InvalidCount", server.Run(session + "try { New-LicAllocation " + A + " -EntitlementId ENT-100 -Count 0 -SessionId $s } catch { $_.Exception.Message }"));
                Assert.Equal("InvalidCount", server.Run(session + "try { New-LicAllocation " + A + " -EntitlementId ENT-100 -Count 61 -SessionId $s } catch { $_.Exception.Message }"));
                // None of the refused allocations changed the available count.
                Assert.Equal("60", server.Run("(Get-LicEntitlements " + A + " -AccessCode LA-0001-1234)[0].LicensesAvailable"));
            }
        }

        [Fact]
        public void RenewalsWaitUntilInstalled()
        {
            using (var server = new LicenseServer())
            {
                // Two pending renewals, each with fulfillment id, serial number, new subscription
                // advantage date and quantity.
                Assert.Equal(
                    new[] { "FUL-7001|OVA-1001|2028-06-30|100", "FUL-7002|OVD-2002|2028-01-31|100" },
                    server.RunLines("Get-LicRenewals " + A + " | ForEach-Object { $_.FulfillmentId, $_.SerialNumber, $_.SubscriptionAdvantage.ToString('yyyy-MM-dd'), $_.Quantity -join '|' }"));
                // The server address can also come from the pipeline.
                Assert.Equal("FUL-7001,FUL-7002", server.Run("('" + A + "' | Get-LicRenewals).FulfillmentId -join ','"));

                // Installing a renewal removes it from the pending list.
                server.Run("Install-LicRenewals " + A + " -FulfillmentID FUL-7001");
                Assert.Equal("FUL-7002", server.Run("(Get-LicRenewals " + A + ").FulfillmentId"));

                // Installing it again fails with NoRenewalLicenseFound, and once both are
                // installed the listing itself fails with NoSARenewals instead of returning
                // nothing.
                Assert.Equal("NoRenewalLicenseFound", server.Error("Install-LicRenewals " + A + " -FulfillmentID FUL-7001"));
                server.Run("Install-LicRenewals " + A + " -FulfillmentID FUL-7002");
                Assert.Equal("NoSARenewals", server.Error("Get-LicRenewals " + A));
            }
        }
    }
}
