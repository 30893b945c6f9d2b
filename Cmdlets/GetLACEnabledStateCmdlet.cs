/*
 * Does nothing beyond logging that it is deprecated and reporting Success. It makes no Sdklogic
 * call, so scripts that call it keep running.
 */
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;


namespace Obrotro.Licensing.Admin.Cmdlets
{
    public abstract class GetLACEnabledStateCmdlet : BaseCmdlet
    {
        protected override ReturnRecord
            ProcessRecordInternal()
        {
            VerboseWriter("Get-LicLACEnabledState: deprecated");

            // return success
            return ReturnRecord.CreateRecord(SDK.LicensingAdminStatus.Success);
        }
    }
}
