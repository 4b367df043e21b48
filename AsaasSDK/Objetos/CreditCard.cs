/*
 * Holds card data and card holder data as plain settable properties. Under Newtonsoft.Json's
 * default settings, their lowercase names are the JSON field names as written.
 */
namespace AsaasSDK.Objetos
{
    public class CreditCard
    {
        public string holderName { get; set; }
        public string number { get; set; }
        public string expiryMonth { get; set; }
        public string expiryYear { get; set; }
        public string ccv { get; set; }
    }

    public class CreditCardHolderInfo
    {
        public string name { get; set; }
        public string email { get; set; }
        public string cpfCnpj { get; set; }
        public string postalCode { get; set; }
        public string addressNumber { get; set; }
        public string phone { get; set; }
    }
}
