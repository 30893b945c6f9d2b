using System;
using System.Globalization;
using System.Management.Automation;
using System.ServiceModel;
using WSL.SDK.Client;
using Obrotro.Licensing.Admin.Base;
using Obrotro.Licensing.Admin.SDK;
using Obrotro.Licensing.Admin.Cmdlets.Base;

namespace Obrotro.Licensing.Admin.Cmdlets
{
    /// <summary>
    /// The Get HistoricalUsage Cmdlet.
    /// </summary>
    public abstract class GetHistoricalUsageCmdlet : BaseCmdlet
    {
        #region Get-HistoricalUsage

        /// <summary>
        /// Gets or sets IP, Name and Port of Licensing Admin Service.
        /// Format is "IP:Port", "DNSName:Port",or "DNSName". 
        /// By default, port "8082" would be used.
        /// </summary>
        [Parameter(Mandatory = true, Position = 0, ValueFromPipeline = true)]
        public string AdminAddress { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        [Parameter(Mandatory = false)]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        [Parameter(Mandatory = false)]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Gets or sets the products "product_edition_model".
        /// </summary>
        [Parameter(Mandatory = false)]
        public string[] Products { get; set; }

        /// <summary>
        /// Gets or sets the SA date.
        /// </summary>
        /// <value>SA date.</value>
        [Parameter(Mandatory = true)]
        public string SADate
        {
            get;
            set;
        }

        /// <summary>
        ///  Client certificate's hash value; If CertHash exists, Use it 
        ///  else use Crendentials to authenticate otherwise use windows Authentication
        /// </summary>
        [Parameter(Mandatory = false)]
        public string CertHash { get; set; }

        /// <summary>
        /// Checks the date range and splits each product string into name, edition and model before
        /// asking the service for historical usage.
        /// </summary>
        protected override ReturnRecord ProcessRecordInternal()
        {
            VerboseWriter("Get-LicHistoricalUsage: Entry");
            WSLHistoricalUsage historicalUsage = null;
            LicensingAdminStatus returnValue = LicensingAdminStatus.Success;

            //checking start date is before end date
            if (this.StartDate > this.EndDate)
            {
                returnValue = LicensingAdminStatus.InvalidStartDateOrEndDate; 
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-Historicalusage: StartDate is after EndDate  {0}", returnValue));
                return ReturnRecord.CreateRecord(returnValue);
            }

            // Using "*" if users don't pass in P_E_M
            if (this.Products == null || (this.Products.GetLength(0) == 0) || (this.Products[0].Equals("")))
            {
                Products = new string[1];
                Products[0] = "*_*_*"; // using "*"
            }

            // processing passing in P_E_M
            int count = Products.GetLength(0);
            Product[] prodArray = new Product[count];
            char[] separator = { '_' };
            for (int i = 0; i < count; i++)
            {
                // For example, "A_B" has two parts and becomes Name A, Edition B, Model "*".
                // "A_B_C_D" has four parts and fails the whole call.
                string[] splittedStrings = Products[i].Split(separator);

                int arraySize = splittedStrings.GetLength(0);
                // One bad entry returns at once, before any product is sent to the service.
                if (arraySize > 3)
                {
                    returnValue = LicensingAdminStatus.InvalidProductEditionModelFormat; 
                    VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-HistoricalUsage: bad P_E_M format for {0} : {1}", Products[i], returnValue));
                    return ReturnRecord.CreateRecord(returnValue);
                }

                prodArray[i] = new Product();
                if (arraySize == 3)
                {
                    prodArray[i].Name = splittedStrings[0];
                    prodArray[i].Edition = splittedStrings[1];
                    prodArray[i].Model = splittedStrings[2];
                }
                else if (arraySize == 2)
                {
                    prodArray[i].Name = splittedStrings[0];
                    prodArray[i].Edition = splittedStrings[1];
                    prodArray[i].Model = "*";
                }
                else if (arraySize == 1)
                {
                    prodArray[i].Name = splittedStrings[0];
                    prodArray[i].Edition = "*";
                    prodArray[i].Model = "*";
                }
            }
            // The dates are passed as given, so either one may still be null here.
            returnValue = Sdklogic.GetHistoricalUsage(this.AdminAddress, this.StartDate, this.EndDate, prodArray, this.SADate, CertHash, out historicalUsage);

            if (returnValue == LicensingAdminStatus.Success)
            {
                this.WriteObject(historicalUsage);
            }
            else
            {
                VerboseWriter(string.Format(CultureInfo.InvariantCulture, "Get-LicHistoricalUsage: Failed {0}", returnValue));
            }

            return ReturnRecord.CreateRecord(returnValue);
        }

        #endregion
    }
}
