/*
 * Handles Add-LicGlobalMetadata by writing a verbose message that marks it deprecated and
 * returning Success; it changes nothing else.
 */
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;
using Obrotro.Licensing.Admin.SDK;
using System.Management.Automation;

namespace Obrotro.Licensing.Cmdlets
{
    public abstract class AddLicGlobalMetadataCmdlet : BaseCmdlet
    {
        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Add-LicGlobalMetadata: deprecated");
            return ReturnRecord.CreateRecord(LicensingAdminStatus.Success);
        }
    }
}
