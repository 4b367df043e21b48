/*
 * Example: calls the library's jobs in a row against the sandbox address of App.config and prints
 * each result; the last call is a mistake (a charge without a customer) that the API refuses.
 */
using System;
using AsaasSDK.Funcoes;
using AsaasSDK.Objetos;
using Newtonsoft.Json;

namespace Exemplo
{
    /// <summary>
    /// Shape of the token that every Execute reads at run time: Access_Token is the API key, and
    /// Sandbox true picks the sandbox base address.
    /// </summary>
    public class Acesso
    {
        public string Access_Token { get; set; }
        public bool Sandbox { get; set; }
    }

    static class Program
    {
        /// <summary>
        /// Prints the job name, the success flag, the message and the data as JSON, then returns
        /// the data so the next step can read ids from it. After a failure the data is an empty
        /// string, and reading id from it throws at run time.
        /// </summary>
        static dynamic Mostrar(string job, CommandResultAsaas resultado)
        {
            Console.WriteLine("{0}: success = {1}\n{2}{3}\n", job, resultado.success, resultado.mensagem, JsonConvert.SerializeObject(resultado.data));
            return resultado.data;
        }

        static void Main()
        {
            var token = new Acesso { Access_Token = "chave-do-sandbox", Sandbox = true };
            // Due date one week ahead, in the yyyy-MM-dd text that the charge and the carnet take.
            string vencimento = DateTime.Today.AddDays(7).ToString("yyyy-MM-dd");

            dynamic cliente = Mostrar("CreateCustomer", CreateCustomer.Execute(token, new { name = "Maria Souza", cpfCnpj = "24971563792", email = "maria@cliente.example" }));
            string idCliente = cliente.id;
            dynamic cobranca = Mostrar("CreateCharge", CreateCharge.Execute(token, new Charge { customer = idCliente, billingType = "BOLETO", dueDate = vencimento, value = 150m, description = "Mensalidade" }));
            string idCobranca = cobranca.id;
            Mostrar("ConsultarCobranca", ConsultarCobranca.Execute(token, idCobranca));
            Mostrar("EditCharge", EditCharge.Execute(token, new { value = 175.5m }, idCobranca));
            Mostrar("MarcarCobrancaComoPaga", MarcarCobrancaComoPaga.Execute(token, idCobranca, new { paymentDate = DateTime.Today.ToString("yyyy-MM-dd"), value = 175.5m }));
            Mostrar("ExcluirCobranca", ExcluirCobranca.Execute(token, idCobranca));

            dynamic parcela = Mostrar("CreateCarnet", CreateCarnet.Execute(token, new Carne { customer = idCliente, billingType = "BOLETO", installmentCount = 3, installmentValue = 50m, dueDate = vencimento, description = "Carnê" }));
            // installment is the carnet's id, used to list and delete its slips; id is one charge
            // within it.
            string idCarne = parcela.installment;
            Mostrar("ListarBoletosCarnet", ListarBoletosCarnet.Execute(token, idCarne));
            Mostrar("CancelarCobranca", CancelarCobranca.Execute(token, (string)parcela.id));
            Mostrar("ExcluirCarne", ExcluirCarne.Execute(token, idCarne));

            Console.WriteLine("CreateOrUpdateWebhook: webhook salvo = {0}\n", CreateOrUpdateWebhook.Execute(token, idCobranca));
            // Built without a customer, so the API refuses it: success is false and the message
            // ends with the API's own error text.
            Mostrar("CreateCharge sem cliente (erro)", CreateCharge.Execute(token, new Charge { billingType = "BOLETO", dueDate = vencimento, value = 10m }));
        }
    }
}
