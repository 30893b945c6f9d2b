/*
 * Exposes GetHistoricalUsageCmdlet as Get-LicHistoricalUsage, which checks the date range and
 * expands each product filter into name, edition and model before querying.
 */
using System.Management.Automation;
using Obrotro.Licensing.Admin.Cmdlets;
using Obrotro.Licensing.Admin.SDK;

namespace Obrotro.Licensing.Admin.SDK.Commands
{
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.PowerShell", "PS1101:AllCmdletsShouldAcceptPipelineInput", Justification = "Needed")]
    [OutputType(typeof(WSLHistoricalUsage))]
    [Cmdlet(VerbsCommon.Get, "LicHistoricalUsage")]
    public class GetLicHistoricalUsageCommand : GetHistoricalUsageCmdlet
    {
    }
}
