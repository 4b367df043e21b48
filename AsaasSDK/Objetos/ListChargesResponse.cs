/*
 * Holds one page, or several merged pages, of a charge listing as Newtonsoft.Json reads it from
 * the API reply.
 */
using System.Collections.Generic;

namespace AsaasSDK.Objetos
{
    public class ListChargesResponse
    {
        /// <summary>
        /// The @ prefix lets the C# keyword object serve as the property name, matching the reply's
        /// object field.
        /// </summary>
        public string @object { get; set; }
        /// <summary>
        /// ListarCobrancasByPagamento keeps requesting pages while this is true, and sets it from
        /// each new page.
        /// </summary>
        public bool hasMore { get; set; }
        public int totalCount { get; set; }
        public int limit { get; set; }
        public int offset { get; set; }
        public List<Datum> data { get; set; }
    }

    /// <summary>
    /// One charge of the list; its dates come as text in the format the reader is given.
    /// </summary>
    public class Datum
    {
        public string @object { get; set; }
        public string id { get; set; }
        public string dateCreated { get; set; }
        public string customer { get; set; }
        public string installment { get; set; }
        /// <summary>
        /// Nullable, so an absent or null amount stays null instead of becoming 0.
        /// </summary>
        public decimal? value { get; set; }
        public decimal? netValue { get; set; }
        public string billingType { get; set; }
        public string status { get; set; }
        public string description { get; set; }
        public string externalReference { get; set; }
        public string dueDate { get; set; }
        public string paymentDate { get; set; }
        public string clientPaymentDate { get; set; }
        public bool deleted { get; set; }
        public Fine2 fine { get; set; }
        public Interest2 interest { get; set; }
        public CreditCard2 creditCard { get; set; }
    }
}
