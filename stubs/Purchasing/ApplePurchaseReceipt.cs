// Stands in for Unity IAP's Apple in-app purchase receipt: the fields of one purchase. Nothing in
// this stand-in makes or accepts one as a real purchase.
using System;
using UnityEngine.Purchasing.Security;

namespace UnityEngine.Purchasing
{
    public class ApplePurchaseReceipt : IPurchaseReceipt
    {
        public string productID { get; set; }
        public string transactionID { get; set; }
        public string originalTransactionIdentifier { get; set; }
        public DateTime purchaseDate { get; set; }
        public DateTime originalPurchaseDate { get; set; }
        public DateTime subscriptionExpirationDate { get; set; }
        public DateTime cancellationDate { get; set; }
    }
}
