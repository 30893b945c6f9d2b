/*
 * Keeps Remove-LicGlobalMetadata callable as a no-op: it logs that the command is deprecated and
 * returns Success without calling the SDK, so it never raises a terminating error.
 */
using System.Management.Automation;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.SDK;
using Obrotro.Licensing.Admin.Cmdlets.Base;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    /// <summary>
    /// Remove-LicGlobalMetadata cmdlet
    /// </summary>
    public abstract class RemoveLicGlobalMetadataCmdlet : BaseCmdlet
    {
        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Remove-LicGlobalMetadata: deprecated");
            return ReturnRecord.CreateRecord(LicensingAdminStatus.Success);
        }
    }
}
