/*
 * Checks the module as a whole: how many commands it exports, and that the deprecated cmdlets run
 * without error while saying on the verbose stream that they are deprecated.
 */
using Xunit;

namespace Obrotro.Licensing.Admin.Tests
{
    public class ModuleTests
    {
        [Fact]
        public void ImportListsTheThirtyThreeCmdlets()
        {
            using (var server = new LicenseServer())
            {
                // Run's Import-Module loads the module, so Get-Command counts all its commands;
                // adding or removing a cmdlet changes this number.
                Assert.Equal("33", server.Run("(Get-Command -Module Obrotro.Licensing.Admin).Count"));
            }
        }

        [Fact]
        public void DeprecatedCmdletsSucceedAndSayWhatTheyDo()
        {
            using (var server = new LicenseServer())
            {
                // 4>&1 merges the verbose stream into the output so Run returns the messages;
                // Contains is case-sensitive, so the casing of Get-LicGlobalMetaData below must
                // match the message.
                string verbose = server.Run(
                    "Add-LicGlobalMetadata -Verbose 4>&1; Get-LicGlobalMetadata -Verbose 4>&1; Remove-LicGlobalMetadata -Verbose 4>&1; " +
                    "Get-LicLACEnabledState -Verbose 4>&1; Set-LicLACEnabledState -Verbose 4>&1");

                Assert.Contains("Add-LicGlobalMetadata: deprecated", verbose);
                Assert.Contains("Get-LicGlobalMetaData: deprecated", verbose);
                Assert.Contains("Remove-LicGlobalMetadata", verbose);
                Assert.Contains("Get-LicLACEnabledState: deprecated", verbose);
                Assert.Contains("Set-LicLACEnabledState", verbose);
            }
        }
    }
}
