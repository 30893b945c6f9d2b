/*
 * Keeps Set-LicLACEnabledState callable as a no-op: it declares no parameters, logs the command
 * name and returns Success without calling the SDK.
 */
using System.Management.Automation;
using Obrotro.Licensing.Admin.Cmdlets.Base;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.SDK;
using System.Security;


namespace Obrotro.Licensing.Admin.Cmdlets
{
    // Called for Set-LicLACEnabledState Cmdlet
    public abstract class SetLACEnabledStateCmdlet : BaseCmdlet
    {
        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Set-LicLACEnabledState");
            return ReturnRecord.CreateRecord(LicensingAdminStatus.Success);

        }
    }
}
