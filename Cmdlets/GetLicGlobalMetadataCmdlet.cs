/*
 * Only logs that it is deprecated and reports Success, making no Sdklogic call and writing nothing
 * to the pipeline, so existing callers still get a successful record.
 */
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;


namespace Obrotro.Licensing.Admin.Cmdlets
{
    public abstract class GetLicGlobalMetadataCmdlet : BaseCmdlet
    {
        protected override ReturnRecord
            ProcessRecordInternal()
        {
            VerboseWriter("Get-LicGlobalMetaData: deprecated");
            
            return ReturnRecord.CreateRecord(SDK.LicensingAdminStatus.Success);
        }
    }
}
