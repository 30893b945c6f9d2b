/*
 * Queries an admin address for server information and, on success, writes the returned object to
 * the pipeline and logs its WSL and LS versions. An ArgumentException from the call is caught and
 * reported as a CommunicationError status instead of escaping the cmdlet.
 */
using System.Management.Automation;
using System.Globalization;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.Cmdlets.Base;

using System;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    public abstract class GetServerInfoCmdlet : BaseCmdlet
    {
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Get-LicServerInfo: Entry");

            try
            {
                SDK.WSLServerInfo result;
                var sdkStatus = Sdklogic.GetServerInfo(AdminAddress, out result);

                if (sdkStatus == SDK.LicensingAdminStatus.Success)
                {
                    WriteObject(result);
                    // WSLVersion and LSVersion are only read on Success, where result has been
                    // filled.
                    VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicServerInfo: WSL Version {0},  LS Version {1}",
                                 result.WSLVersion, result.LSVersion));
                }
                else
                {
                    VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicServerInfo: Failed {0}", sdkStatus));
                }
                return ReturnRecord.CreateRecord(sdkStatus);
            }
            catch (ArgumentException)
            {
                // The exception itself is discarded, so callers see only the CommunicationError
                // status, not its message.
                return ReturnRecord.CreateRecord(SDK.LicensingAdminStatus.CommunicationError);
            }
        }
    }
}
