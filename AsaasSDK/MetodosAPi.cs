/*
 * Static factories that each return a new ValuePair for one API call. The name is the factory's
 * own method name read through reflection, the route is a path relative to the base URL, and the
 * method is the HTTP verb. The route and verb fit HttpHelper.GetWebRequest's endpoint and method
 * arguments, which append the endpoint straight onto BaseUrl, so BaseUrl must end with a slash. ID
 * arguments are concatenated without encoding or checks, so DeleteCharge(null) gives
 * "api/v3/payments/".
 */
using AsaasSDK.Objetos;

namespace AsaasSDK
{
    public class MetodosAPi
    {
        public static ValuePair CreateCustomer()
        {
            // GetCurrentMethod runs in this method's body, so name is always "CreateCustomer"; the
            // other factories follow the same pattern with their own names.
            return new ValuePair()
            {
                name = System.Reflection.MethodBase.GetCurrentMethod().Name,
                route = "api/v3/customers",
                method = "POST"
            };
        }

        public static ValuePair CreateCharge()
        {
            return new ValuePair()
            {
                name = System.Reflection.MethodBase.GetCurrentMethod().Name,
                route = "api/v3/payments",
                method = "POST"
            };
        }

        /// <summary>
        /// Same route and verb as CreateCharge; only the name field differs, so what gets created
        /// depends on the body sent with it.
        /// </summary>
        public static ValuePair CreateCarnet()
        {
            return new ValuePair()
            {
                name = System.Reflection.MethodBase.GetCurrentMethod().Name,
                route = "api/v3/payments",
                method = "POST"
            };
        }

        /// <summary>
        /// The ID becomes a query parameter, e.g. "abc" gives "api/v3/payments?installment=abc", so
        /// any '&amp;' or '=' inside it would change the query.
        /// </summary>
        public static ValuePair ListBoletosCarnet(string idCarnet)
        {
            return new ValuePair()
            {
                name = System.Reflection.MethodBase.GetCurrentMethod().Name,
                route = "api/v3/payments?installment=" + idCarnet,
                method = "GET"
            };
        }

        public static ValuePair GetDadosBoleto(string idBoleto)
        {
            return new ValuePair()
            {
                name = System.Reflection.MethodBase.GetCurrentMethod().Name,
                route = "api/v3/payments/" + idBoleto,
                method = "GET"
            };
        }

        /// <summary>
        /// Unlike GetDadosBoleto, this route keeps a trailing slash and has no ID.
        /// </summary>
        public static ValuePair ListBoletos()
        {
            return new ValuePair()
            {
                name = System.Reflection.MethodBase.GetCurrentMethod().Name,
                route = "api/v3/payments/",
                method = "GET"
            };
        }

        /// <summary>
        /// For ID "123" this gives "api/v3/payments/123/receiveInCash".
        /// </summary>
        public static ValuePair MarcarCobrancaComoPaga(string id_da_cobranca)
        {
            return new ValuePair()
            {
                name = System.Reflection.MethodBase.GetCurrentMethod().Name,
                route = "api/v3/payments/" + id_da_cobranca + "/receiveInCash",
                method = "POST"
            };
        }

        public static ValuePair DeleteCharge(string id_da_cobranca)
        {
            return new ValuePair()
            {
                name = System.Reflection.MethodBase.GetCurrentMethod().Name,
                route = "api/v3/payments/" + id_da_cobranca,
                method = "DELETE"
            };
        }

        /// <summary>
        /// Targets the installments resource, not payments, so it takes the ID that
        /// ListBoletosCarnet takes, not a single charge ID.
        /// </summary>
        public static ValuePair DeleteCarne(string id_do_carne)
        {
            return new ValuePair()
            {
                name = System.Reflection.MethodBase.GetCurrentMethod().Name,
                route = "api/v3/installments/" + id_do_carne,
                method = "DELETE"
            };
        }

        /// <summary>
        /// Same path as GetDadosBoleto and DeleteCharge; only the verb, POST here, tells the three
        /// apart.
        /// </summary>
        public static ValuePair EditCharge(string id_da_cobranca)
        {
            return new ValuePair()
            {
                name = System.Reflection.MethodBase.GetCurrentMethod().Name,
                route = "api/v3/payments/" + id_da_cobranca,
                method = "POST"
            };
        }

        public static ValuePair CreateOrUpdateWebhook()
        {
            return new ValuePair()
            {
                name = System.Reflection.MethodBase.GetCurrentMethod().Name,
                route = "api/v3/webhook",
                method = "POST"
            };
        }
    }
}
