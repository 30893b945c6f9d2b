/*
 * Exercises the administrator cmdlets against each test's own copy of the sample data, running
 * pwsh scripts through LicenseServer and comparing the printed text. Accounts resolve through the
 * AccountManagement stub, so a user's SID is S-1-22-1- plus its uid and a group's is S-1-22-2-
 * plus its gid on the machine running the tests; expected SIDs such as S-1-22-1-2 for bin depend
 * on that machine's account files. The tests expect the sample list to hold daemon as a read-only
 * user and licensing-operators as a full-permission group with no SID.
 */
using System;
using Xunit;

namespace Obrotro.Licensing.Admin.Tests
{
    public class AdministratorTests
    {
        private const string A = LicenseServer.Address;

        /// <summary>
        /// Prints one line per entry as Account|AccountSid|Group|Permissions; the comma binds
        /// before -join, so the four fields are joined together, and an empty SID shows as an empty
        /// field. The optional parameters are spliced in as filter switches.
        /// </summary>
        private static string List(LicenseServer server, string parameters = "")
        {
            return server.Run("Get-LicAdministrator " + A + " " + parameters + " | ForEach-Object { $_.Account, $_.AccountSid, $_.Group, $_.Permissions -join '|' }");
        }

        [Fact]
        public void NewAdministratorIsAddedWithItsSid()
        {
            using (var server = new LicenseServer())
            {
                // New-LicAdministrator returns the new entry; -ReadOnly gives it ReadOnly
                // permission, while without it, as for sys next, the permission is Full.
                Assert.Equal("S-1-22-1-2", server.Run("(New-LicAdministrator " + A + " -Account bin -ReadOnly).AccountSid"));
                // -Group makes the account resolve as a group, so the SID takes the S-1-22-2
                // prefix; the stub drops the OBROTRO\ part before looking the name up.
                Assert.Equal("S-1-22-2-3|True|Full", server.Run("$u = New-LicAdministrator " + A + " -Account 'OBROTRO\\sys' -Group; $u.AccountSid, $u.Group, $u.Permissions -join '|'"));

                // Listed accounts carry the OBROTRO domain even when added as a bare name, as bin
                // was.
                Assert.Contains("OBROTRO\\bin|S-1-22-1-2|False|ReadOnly", List(server));
                Assert.Contains("OBROTRO\\sys|S-1-22-2-3|True|Full", List(server));

                // The entry found by SID is piped into Remove-LicAdministrator, so the removal
                // cmdlet must accept pipeline input.
                server.Run("Get-LicAdministrator " + A + " -AccountSid S-1-22-2-3 | Remove-LicAdministrator " + A);
                Assert.DoesNotContain("OBROTRO\\sys", List(server));
            }
        }

        [Fact]
        public void AddingAnAdministratorTwiceIsRefused()
        {
            using (var server = new LicenseServer())
            {
                // daemon is already listed, so adding it again must fail; Error returns the
                // exception message, here UserExists.
                Assert.Equal("UserExists", server.Error("New-LicAdministrator " + A + " -Account daemon"));
            }
        }

        [Fact]
        public void GetAdministratorListsAndFilters()
        {
            using (var server = new LicenseServer())
            {
                // Without a filter both entries come back in list order; carriage returns are
                // removed so the comparison holds with Windows line endings too.
                Assert.Equal(
                    "OBROTRO\\daemon|S-1-22-1-1|False|ReadOnly\nOBROTRO\\licensing-operators||True|Full",
                    List(server).Replace("\r", string.Empty));
                // -ReadOnly keeps only read-only entries, here daemon alone.
                Assert.Equal("OBROTRO\\daemon|S-1-22-1-1|False|ReadOnly", List(server, "-ReadOnly"));

                // An entry added without -ReadOnly gets Full, and -AccountSid then finds it by the
                // SID derived from bin's uid.
                server.Run("New-LicAdministrator " + A + " -Account bin | Out-Null");
                Assert.Equal("OBROTRO\\bin|S-1-22-1-2|False|Full", List(server, "-AccountSid S-1-22-1-2"));
            }
        }

        [Fact]
        public void SetAdministratorChangesThePermissionByAccountOrSid()
        {
            using (var server = new LicenseServer())
            {
                // Without -ReadOnly, Set-LicAdministrator raises daemon from ReadOnly to Full.
                server.Run("Set-LicAdministrator " + A + " -AccountSid S-1-22-1-1 | Out-Null");
                Assert.Contains("OBROTRO\\daemon|S-1-22-1-1|False|Full", List(server));

                // The group entry is named with -Group and lowered to ReadOnly; its SID field
                // stays empty in the list.
                server.Run("Set-LicAdministrator " + A + " -Account licensing-operators -Group -ReadOnly | Out-Null");
                Assert.Contains("OBROTRO\\licensing-operators||True|ReadOnly", List(server));

                server.Run("New-LicAdministrator " + A + " -Account sys -Group | Out-Null");
                // The entry returned by Set-LicAdministrator already shows the lowered permission.
                Assert.Equal("S-1-22-2-3|True|ReadOnly", server.Run("$u = Set-LicAdministrator " + A + " -AccountSid S-1-22-2-3 -Group -ReadOnly; $u.AccountSid, $u.Group, $u.Permissions -join '|'"));
                Assert.Contains("OBROTRO\\sys|S-1-22-2-3|True|ReadOnly", List(server));
            }
        }

        [Fact]
        public void SetAdministratorRefusesUnknownAccounts()
        {
            using (var server = new LicenseServer())
            {
                // bin is a local account but not in the list, giving UserNotFound, whereas a SID
                // for a uid no local account is expected to have gives
                // ActiveDirectoryAccountResolutionFailed.
                Assert.Equal("UserNotFound", server.Error("Set-LicAdministrator " + A + " -Account bin"));
                Assert.Equal("ActiveDirectoryAccountResolutionFailed", server.Error("Set-LicAdministrator " + A + " -AccountSid S-1-22-1-987654"));
            }
        }

        [Fact]
        public void RemoveAdministratorByAccountOrSid()
        {
            using (var server = new LicenseServer())
            {
                // The domain part counts when matching entries: OTHER\daemon is not the listed
                // OBROTRO\daemon.
                Assert.Equal("UserNotFound", server.Error("Remove-LicAdministrator " + A + " -Account 'OTHER\\daemon'"));

                // Removing daemon by SID leaves only the group entry.
                server.Run("Remove-LicAdministrator " + A + " -AccountSid S-1-22-1-1");
                Assert.Equal("OBROTRO\\licensing-operators||True|Full", List(server));

                // The account is given positionally here; once the last entry is gone
                // administrators.txt is empty, and a second removal fails with UserNotFound.
                server.Run("Remove-LicAdministrator " + A + " licensing-operators");
                Assert.Equal(string.Empty, server.Data("administrators.txt").Trim());
                Assert.Equal("UserNotFound", server.Error("Remove-LicAdministrator " + A + " licensing-operators"));
                Assert.Equal("ActiveDirectoryAccountResolutionFailed", server.Error("Remove-LicAdministrator " + A + " -AccountSid S-1-22-1-987654"));
            }
        }

        [Fact]
        public void CallersPermissionFollowsTheList()
        {
            using (var server = new LicenseServer())
            {
                // The caller is the user running pwsh under the OBROTRO domain, so the reported
                // permissions follow that user's own entry.
                string caller = "OBROTRO\\" + Environment.UserName;
                // Both cmdlets report the caller's permission, and each step expects them to
                // agree.
                string report = "(Get-LicServerInfo " + A + ").Permissions; (Get-LicEffectivePermission " + A + ").Permissions";

                server.Run("New-LicAdministrator " + A + " -Account '" + caller + "' -ReadOnly | Out-Null");
                Assert.Equal(new[] { "ReadOnly", "ReadOnly" }, server.RunLines(report));

                server.Run("Set-LicAdministrator " + A + " -Account '" + caller + "' | Out-Null");
                Assert.Equal(new[] { "Full", "Full" }, server.RunLines(report));

                server.Run("Remove-LicAdministrator " + A + " -Account '" + caller + "'");
                // With no entry for the caller, both report None.
                Assert.Equal(new[] { "None", "None" }, server.RunLines(report));
            }
        }
    }
}
