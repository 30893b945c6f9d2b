using System.Management.Automation;
using Obrotro.Licensing.Admin.Cmdlets;
using Obrotro.Licensing.Admin.SDK;
using Obrotro.Licensing.Cmdlets;

namespace Obrotro.Licensing.Admin.SDK.Commands
{
    /// <summary>
    /// Add the licensing vendor daemon global metadata to a Profile file.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.PowerShell", "PS1101:AllCmdletsShouldAcceptPipelineInput", Justification = "No pipeline input appropriate")]
    [OutputType(typeof(void))]
    [Cmdlet(VerbsCommon.Add, "LicGlobalMetadata")]
    public class AddLicGlobalMetadataCommand : AddLicGlobalMetadataCmdlet
    {
    }
}
