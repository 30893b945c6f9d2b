using System.Management.Automation;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets;
using Obrotro.Licensing.Admin.Cmdlets.Base;
using Obrotro.Licensing.Admin.SDK;

namespace Obrotro.Licensing.Admin.SDK.Commands
{
    /// <summary>
    /// Gets the LAC enabled state.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.PowerShell", "PS1101:AllCmdletsShouldAcceptPipelineInput", Justification="No pipeline input appropriate")]
    [OutputType(typeof(bool))]
    [Cmdlet(VerbsCommon.Get, "LicLACEnabledState")]
    public class GetLicLACEnabledStateCommand : GetLACEnabledStateCmdlet
    {
    }
}
