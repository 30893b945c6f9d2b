/*
 * Copies a client fulfillment record into a settable object, mapping FulfillmentID to
 * FulfillmentId and SADate to SubscriptionAdvantage; the other fields keep their names and values.
 */
using System;

namespace Obrotro.Licensing.Admin.SDK
{
    public class WSLFulfillment
    {
        public WSLFulfillment(WSL.SDK.Client.Fulfillment ful)
        {
            this.FulfillmentId = ful.FulfillmentID;
            this.ProductName = ful.ProductName;
            this.SerialNumber = ful.SerialNumber;
            this.SubscriptionAdvantage = ful.SADate;
            this.Quantity = ful.Quantity;
        }

        public string FulfillmentId { get; set; }
        public string ProductName { get; set; }
        public string SerialNumber { get; set; }
        public DateTime SubscriptionAdvantage { get; set; }
        public int Quantity { get; set; }
    }
}
