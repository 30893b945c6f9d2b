using System.Collections.Generic;
using System.Management.Automation;
using Obrotro.Licensing.Admin.Cmdlets;
using Obrotro.Licensing.Admin.Cmdlets.Base;
using Obrotro.Licensing.Admin.SDK;

namespace Obrotro.Licensing.Admin.SDK.Commands
{
    /// <summary>
    /// Remove the licensing vendor daemon global metadata from a Profile file.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.PowerShell", "PS1101:AllCmdletsShouldAcceptPipelineInput", Justification = "No pipeline input appropriate")]
    [OutputType(typeof(void))]
    [Cmdlet(VerbsCommon.Remove, "LicGlobalMetadata")]
    public class RemoveLicGlobalMetadataCommand : RemoveLicGlobalMetadataCmdlet
    {
  
    }
}
