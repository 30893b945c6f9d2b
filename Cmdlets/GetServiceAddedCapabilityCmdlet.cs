/*
 * Lists the added capabilities that the service at an admin address reports, writing each
 * capability string to the pipeline separately. The status from Sdklogic.GetServiceAddedCapability
 * becomes the return record. An ArgumentException during the call is mapped to CommunicationError.
 */
using System;
using System.Management.Automation;
using System.Globalization;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;

using System.Collections.Generic;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    public abstract class GetServiceAddedCapabilityCmdlet : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Get-LicServiceAddedCapability: Entry");

            try
            {
                List<string> addedCapabilities;
                var sdkStatus = Sdklogic.GetServiceAddedCapability(AdminAddress, out addedCapabilities);

                if (sdkStatus == SDK.LicensingAdminStatus.Success)
                {
                    // Only enumerated on Success. No count is logged, so an empty list produces no
                    // output and no verbose message beyond the entry line.
                    foreach (var addedCapability in addedCapabilities)
                    {
                        WriteObject(addedCapability);
                    }
                }
                else
                {
                    VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicServiceAddedCapability: Failed {0}", sdkStatus));
                }
                return ReturnRecord.CreateRecord(sdkStatus);
            }
            catch (ArgumentException)
            {
                return ReturnRecord.CreateRecord(SDK.LicensingAdminStatus.CommunicationError);
            }
        }
    }
}
