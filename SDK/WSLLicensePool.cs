/*
 * Copies a client license pool into a settable object. Most fields are strings copied as they are,
 * while ExpirationDates is copied element by element into a new array.
 */
using System;

namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLLicensePool
    {
        public string ProductEditionModel { get; set; }
        public string SubscriptionAdvantageDate { get; set; }
        public DateTime[] ExpirationDates { get; set; }        
        public string LicenseSerialNos { get; set; }
        public string VendorString { get; set; }
        public string LicenseType { get; set; }
        public string Notices { get; set; }
        public string StartDates { get; set; }
        public string LicenseIssueDate { get; set; }

        public WSLLicensePool(WSL.SDK.Client.LicensePool lp)
        {
            this.ProductEditionModel = lp.ProductEditionModel;
            this.SubscriptionAdvantageDate = lp.SubscriptionAdvantageDate;
            // DateTime is a value type, so the new array holds its own copies and later changes to
            // lp.ExpirationDates do not reach it. An empty source array gives an empty array.
            this.ExpirationDates = new DateTime[lp.ExpirationDates.Length];
            int i = 0;
            foreach (DateTime lpls in lp.ExpirationDates)
            {
                this.ExpirationDates[i++] = lpls;
            }
            this.LicenseSerialNos = lp.LicenseSerialNos;
            this.VendorString = lp.VendorString;
            this.LicenseType = lp.LicenseType;
            this.Notices = lp.Notices;
            this.StartDates = lp.StartDates;
            this.LicenseIssueDate = lp.LicenseIssueDate;

        }
    }
}
