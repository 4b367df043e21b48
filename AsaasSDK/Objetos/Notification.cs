/*
 * Plain data classes for Asaas charges, carnês, notification settings and operation results, with
 * no behavior except the CommandResultAsaas constructor. Carne and Charge nest Discount, Fine and
 * Interest, whose amounts are decimal?. The numbered Fine and Interest classes repeat that shape
 * with double? amounts. The Execute methods in the Funcoes classes build CommandResultAsaas
 * through an object initializer, so its constructor defaults run first and the initializer values
 * then replace them.
 */
namespace AsaasSDK.Objetos
{
    /// <summary>
    /// Fine3, Interest3, Fine2 and Interest2 all share one shape: a nullable double value and a
    /// type string. Fine and Interest hold the same two members but use decimal? for value.
    /// </summary>
    public class Fine3
    {
        public double? value
        {
            get;
            set;
        }

        public string type
        {
            get;
            set;
        }
    }

    public class Interest3
    {
        public double? value
        {
            get;
            set;
        }

        public string type
        {
            get;
            set;
        }
    }

    public class Fine2
    {
        public double? value
        {
            get;
            set;
        }

        public string type
        {
            get;
            set;
        }

    }

    public class Interest2
    {
        public double? value
        {
            get;
            set;
        }

        public string type
        {
            get;
            set;
        }

    }

    public class CreditCard2
    {
        public string creditCardNumber
        {
            get;
            set;
        }

        public string creditCardBrand
        {
            get;
            set;
        }

        public string creditCardToken
        {
            get;
            set;
        }
    }

    /// <summary>
    /// installmentCount and installmentValue are not nullable, so a Carne whose members were never
    /// set still holds 0 for both. dueDate is a plain string, so nothing here checks its format.
    /// </summary>
    public class Carne
    {
        public string customer
        {
            get;
            set;
        }

        public string billingType
        {
            get;
            set;
        }

        public int installmentCount
        {
            get;
            set;
        }

        public decimal installmentValue
        {
            get;
            set;
        }

        public string dueDate
        {
            get;
            set;
        }

        public string description
        {
            get;
            set;
        }

        public string externalReference
        {
            get;
            set;
        }

        public Discount discount
        {
            get;
            set;
        }

        public Fine fine
        {
            get;
            set;
        }

        public Interest interest
        {
            get;
            set;
        }
    }

    /// <summary>
    /// value can be null, but dueDateLimitDays is an int and defaults to 0 when it is not set.
    /// limitDate and type are unchecked strings.
    /// </summary>
    public class Discount
    {
        public decimal? value
        {
            get;
            set;
        }

        public int dueDateLimitDays
        {
            get;
            set;
        }

        public string limitDate
        {
            get;
            set;
        }

        public string type
        {
            get;
            set;
        }
    }

    public class Fine
    {
        public decimal? value
        {
            get;
            set;
        }

        public string type
        {
            get;
            set;
        }
    }

    public class Interest
    {
        public decimal? value
        {
            get;
            set;
        }

        public string type
        {
            get;
            set;
        }
    }

    /// <summary>
    /// The numeric and flag members, value and postalService, are nullable, so an unset one stays
    /// null rather than becoming 0 or false. Card data can come through the creditCard and
    /// creditCardHolderInfo objects as well as the creditCardToken string.
    /// </summary>
    public class Charge
    {
        public string customer
        {
            get;
            set;
        }

        public string billingType
        {
            get;
            set;
        }

        public string dueDate
        {
            get;
            set;
        }

        public decimal? value
        {
            get;
            set;
        }

        public string description
        {
            get;
            set;
        }

        public string externalReference
        {
            get;
            set;
        }

        public Discount discount
        {
            get;
            set;
        }

        public Fine fine
        {
            get;
            set;
        }

        public Interest interest
        {
            get;
            set;
        }

        public bool? postalService
        {
            get;
            set;
        }

        public CreditCard creditCard
        {
            get;
            set;
        }

        public CreditCardHolderInfo creditCardHolderInfo
        {
            get;
            set;
        }

        public string creditCardToken
        {
            get;
            set;
        }

        public string remoteIp
        {
            get;
            set;
        }

    }


    public class CommandResultAsaas
    {
        /// <summary>
        /// With no arguments the result reads as a failure with an empty message and data "". A
        /// null data is turned into "" here, but an object initializer or the public setter can
        /// still assign null afterward.
        /// </summary>
        public CommandResultAsaas(bool success = false, string mensagem = "", object data = null)
        {
            this.success = success;
            this.mensagem = mensagem;
            this.data = data ?? "";
        }
        public bool success { get; set; }
        public string mensagem { get; set; }
        public object data { get; set; }

    }



    public class ResultNotificacao
    {

        /// <summary>
        /// The @ prefix lets the C# keywords object and event serve as property names, so the
        /// properties are named object and event themselves.
        /// </summary>
        public string @object{ get; set; }

        public string id{ get; set; }

        public string customer{ get; set; }

        public bool enabled{ get; set; }

        public bool emailEnabledForProvider { get; set; }

        public bool smsEnabledForProvider{ get; set; }

        public bool emailEnabledForCustomer{ get; set; }

        public bool smsEnabledForCustomer{ get; set; }

        public bool phoneCallEnabledForCustomer{ get; set; }

        public bool whatsappEnabledForCustomer{ get; set; }

        public string @event{ get; set; }

        public int scheduleOffset{ get; set; }

        public bool deleted{ get; set; }


    }

    /// <summary>
    /// Holds three independent strings. Nothing in this class links name, route and method or
    /// checks their values.
    /// </summary>
    public class ValuePair
    {
        public string name { get; set; }
        public string route { get; set; }
        public string method { get; set; }
    }
}
