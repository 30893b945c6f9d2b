/*
 * Copies a client entitlement and its feature list into a settable object. The constructor copies
 * the scalar fields and renames several on the way, for instance CountAvailable to
 * LicensesAvailable and SADate to EntitlementSubscriptionAdvantage. It then wraps each client
 * Feature in a WSLFeature, keeping their order.
 */
using System;

namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLEntitlement
    {
        public WSLEntitlement(WSL.SDK.Client.Entitlement ent)
        {
            this.EntitlementSessionId = ent.SessionID;
            this.EntitlementId = ent.Id;
            this.LicenseBindType = ent.BindType;
            this.LicensesAvailable = ent.CountAvailable;
            this.LicensesTotal = ent.CountTotal;
            this.EntitlementProductName = ent.Name;
            this.EntitlementPurchaseDate = ent.PurchaseDate;
            this.EntitlementExpiryDate = ent.ExpiryDate;
            this.EntitlementSubscriptionAdvantage = ent.SADate;
            this.EntitlementRelevance = ent.Relevance;
           
            // GetLength(0) returns the length of the first dimension, so FeatureList must be a
            // non-null array. For three features, the loop fills indices 0, 1 and 2 in order, and
            // an empty source gives an empty array.
            this.FeatureList = new WSLFeature[ent.FeatureList.GetLength(0)];          
            int i = 0;
            foreach (WSL.SDK.Client.Feature feat in ent.FeatureList)
            {
                this.FeatureList[i++] = new WSLFeature(feat);
            }
            this.EntitlementSessionId = ent.SessionID;
            
        }
        public string EntitlementSessionId { get; set; }
        public string EntitlementId { get; set; }
        public string EntitlementProductName { get; set; }
        public string EntitlementRelevance { get; set; }
       
        public string LicenseBindType { get; set; }
        public Int32 LicensesTotal { get; set; }
        public Int32 LicensesAvailable { get; set; }

        public DateTime EntitlementPurchaseDate { get; set; }
        public DateTime EntitlementSubscriptionAdvantage { get; set; }
        public DateTime EntitlementExpiryDate { get; set; }
     
        public WSLFeature[] FeatureList { get; set; }

    }
}
