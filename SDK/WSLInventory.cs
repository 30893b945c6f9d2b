/*
 * Copies a client license inventory into a settable object, and WSLLasInventory extends it with a
 * vendor string. The derived constructor calls the base one first, so every shared field is copied
 * before VendorString is set. Only the expiration date is nullable; the subscription date is a
 * plain DateTime and always holds a value.
 */
using System;

namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLInventory
    {
        public WSLInventory(WSL.SDK.Client.Inventory inv)
        {
            // Several names change on copy: Available becomes LicensesAvailable, InUse becomes
            // LicensesInUse, Overdraft becomes LicenseOverdraft and SADate becomes
            // LicenseSubscriptionAdvantageDate.
            this.LicensesAvailable = inv.Available;
            this.LicenseEdition = inv.Edition;
            this.LicenseExpirationDate = inv.ExpirationDate;
            this.LicensesInUse = inv.InUse;
            this.LicenseModel = inv.LicenseModel;
            this.LicenseType = inv.LicenseType;
            this.LicenseLocalizedEdition = inv.LocalizedEdition;
            this.LocalizedLicenseModel = inv.LocalizedLicenseModel;
            this.LocalizedLicenseType = inv.LocalizedLicenseType;
            this.LocalizedLicenseProductName = inv.LocalizedProductName;
            this.LicenseOverdraft = inv.Overdraft;
            this.LicenseProductName = inv.ProductName;
            this.LicenseSubscriptionAdvantageDate = inv.SADate;
        }
        public string LicenseProductName { get; set; }
        public string LocalizedLicenseProductName { get; set; }
        public string LicenseEdition { get; set; }
        public string LicenseLocalizedEdition { get; set; }
        public DateTime? LicenseExpirationDate { get; set; }
        public DateTime LicenseSubscriptionAdvantageDate { get; set; }
        public string LicenseType { get; set; }
        public string LocalizedLicenseType { get; set; }
        public Int32 LicensesInUse { get; set; }
        public Int32 LicensesAvailable { get; set; }
        public Int32 LicenseOverdraft { get; set; }
        public string LicenseModel { get; set; }
        public string LocalizedLicenseModel { get; set; }
    }

    public class WSLLasInventory : WSLInventory
    {
        /// <summary>
        /// The client LasInventory is accepted where a client Inventory is expected, so base(inv)
        /// reads the shared fields from the same object.
        /// </summary>
        public WSLLasInventory(WSL.SDK.Client.LasInventory inv) : base(inv)
        {
            this.VendorString = inv.VendorString;
        }
        public string VendorString { get; set; }
    }
}
