using Obrotro.Licensing.Admin.Cmdlets.Base;
using System.ComponentModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

namespace Obrotro.Licensing.Admin
{
    /// <summary>Registers PowerShell Obrotro Licensing Admin Snap-in</summary>
    [RunInstaller(true)]
    public class SnapIn : PSSnapIn
    {
        /// <summary>Gets the name of SnapIn</summary>
        /// <value>Returns Obrotro Licensing Admin Snapin name</value>
        public override string Name
        {
            // This is the name under which the snap-in registers, so changing it changes what
            // scripts pass to Add-PSSnapin.
            get { return "Obrotro.Licensing.Admin.V1"; }
        }

        /// <summary>Gets the vendor for this SnapIn</summary>
        /// <value>Returns Obrotro System, Inc. vendor string</value>
        public override string Vendor
        {
            // Shown as the vendor when snap-ins are listed.
            get { return "Obrotro Systems, Inc."; }
        }

        /// <summary>Gets the description for this SnapIn</summary>
        /// <value>Returns the description</value>
        public override string Description
        {
            // Shown as the description when snap-ins are listed.
            get { return "Obrotro Licensing Admin PowerShell SnapIn"; }
        }
    }
}
