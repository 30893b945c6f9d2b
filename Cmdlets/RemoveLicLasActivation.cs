/*
 * Removes an activation identified by UniqueId from the server at AdminAddress through
 * SdkLogic.RemoveLicLasActivation and returns the resulting status. BaseCmdlet turns that status
 * into a terminating error unless it is Success.
 */
using System;
using Obrotro.Licensing.Admin.Cmdlets.Base;
using Obrotro.Licensing.Admin.Base;
using System.Management.Automation;
using System.Security;
using LicensingAdminStatus = Obrotro.Licensing.Admin.SDK.LicensingAdminStatus;
using System.Globalization;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    /// <summary> Remove-LicLasActivation </summary>
    public abstract class RemoveLicLasActivation : BaseCmdlet
    {
        /// <summary>
        /// Used only in the outcome messages, so those read RemoveLicLasActivation while the entry
        /// message reads Remove-LicLasActivation.
        /// </summary>
        private const string CmdName = "RemoveLicLasActivation";
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        [Parameter(Mandatory = true)]
        [ValidateNotNull]
        public string UniqueId { get; set; }

        [Parameter(Mandatory = false)]
        public string Pem { get; set; }

        [Parameter(Mandatory = false)]
        public string CertHash { get; set; }

        [Parameter(Mandatory = false)]
        public PSCredential Credentials { get; set; }

        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Remove-LicLasActivation: Entry");

            // Send request
            var sdkStatus =
                Sdklogic.RemoveLicLasActivation(AdminAddress, UniqueId, Pem, CertHash, Credentials);

            // The SDK receives the whole PSCredential, null when omitted, rather than a split
            // username and password. The optional Pem and CertHash go through unchanged. The
            // result is logged either way before it is returned.
            VerboseWriter(
                sdkStatus == LicensingAdminStatus.Success
                ? String.Format("{0}: Success", CmdName)
                : String.Format(CultureInfo.InvariantCulture, "{0}: Failed {1}", CmdName, sdkStatus));

            return ReturnRecord.CreateRecord(sdkStatus);
        }
    }
}
