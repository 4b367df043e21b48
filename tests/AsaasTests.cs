/*
 * Runs each AsaasSDK job end to end over HTTP and checks the data it returns. Each test builds its
 * own customer, charge or carnet through helpers, so tests share only the token and the due date.
 * Every step is asserted to succeed before its data is read.
 */
using System;
using System.Dynamic;
using AsaasSDK.Funcoes;
using AsaasSDK.Objetos;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each job of AsaasSDK through Funcoes.*.Execute against the payment-API stand-in, whose
    /// address is the sandbox address in this project's App.config.
    /// </summary>
    [Collection("stubs")]
    public class AsaasTests
    {
        /// <summary>
        /// Sandbox true makes Endpoints use the AsaasUrlSandbox address from appSettings.
        /// </summary>
        private static readonly dynamic token = Token("chave-de-teste");
        private static readonly string vencimento = DateTime.Today.AddDays(5).ToString("yyyy-MM-dd");

        /// <summary>
        /// ExpandoObject lets the jobs bind Access_Token and Sandbox at run time, as they would on
        /// any object with those members.
        /// </summary>
        private static dynamic Token(string chave)
        {
            dynamic token = new ExpandoObject();
            token.Access_Token = chave;
            token.Sandbox = true;
            return token;
        }

        /// <summary>
        /// Fails the test with the job's own message when success is false, so an API refusal shows
        /// its text.
        /// </summary>
        private static dynamic Dados(CommandResultAsaas resultado)
        {
            Assert.True(resultado.success, resultado.mensagem);
            return resultado.data;
        }

        private static string NovoCliente()
        {
            return Dados(CreateCustomer.Execute(token, new { name = "Ana Lima", cpfCnpj = "12345678909" })).id;
        }

        private static string NovaCobranca()
        {
            return Dados(CreateCharge.Execute(token, new Charge { customer = NovoCliente(), billingType = "BOLETO", dueDate = vencimento, value = 100m })).id;
        }

        private static dynamic NovoCarne()
        {
            // Creates three installments of 40 each. The reply carries both the carnet id in
            // installment and a charge id in id.
            return Dados(CreateCarnet.Execute(token, new Carne { customer = NovoCliente(), billingType = "BOLETO", installmentCount = 3, installmentValue = 40m, dueDate = vencimento }));
        }

        [Fact]
        public void CreateCustomer_devolve_o_cliente_com_id()
        {
            dynamic cliente = Dados(CreateCustomer.Execute(token, new { name = "Ana Lima", cpfCnpj = "12345678909" }));
            Assert.StartsWith("cus_", (string)cliente.id);
            Assert.Equal("Ana Lima", (string)cliente.name);
        }

        [Fact]
        public void CreateCharge_e_ConsultarCobranca_devolvem_a_cobranca()
        {
            dynamic cobranca = Dados(ConsultarCobranca.Execute(token, NovaCobranca()));
            Assert.Equal(100m, (decimal)cobranca.value);
            Assert.Equal("PENDING", (string)cobranca.status);
        }

        [Fact]
        public void EditCharge_altera_a_cobranca()
        {
            string id = NovaCobranca();
            Dados(EditCharge.Execute(token, new { value = 120.5m }, id));
            // Reads the charge back, so the change is checked on the server and not only in
            // EditCharge's reply.
            Assert.Equal(120.5m, (decimal)Dados(ConsultarCobranca.Execute(token, id)).value);
        }

        [Fact]
        public void MarcarCobrancaComoPaga_recebe_em_dinheiro()
        {
            dynamic paga = Dados(MarcarCobrancaComoPaga.Execute(token, NovaCobranca(), new { paymentDate = vencimento, value = 100m }));
            Assert.Equal("RECEIVED_IN_CASH", (string)paga.status);
        }

        [Fact]
        public void ExcluirCobranca_e_CancelarCobranca_excluem()
        {
            string excluida = NovaCobranca(), cancelada = NovaCobranca();
            Assert.True((bool)Dados(ExcluirCobranca.Execute(token, excluida)).deleted);
            Assert.True((bool)Dados(CancelarCobranca.Execute(token, cancelada)).deleted);
            // After deletion or cancellation, a lookup of either id must fail.
            Assert.False(ConsultarCobranca.Execute(token, excluida).success);
            Assert.False(ConsultarCobranca.Execute(token, cancelada).success);
        }

        [Fact]
        public void CreateCarnet_e_ListarBoletosCarnet_dao_as_parcelas()
        {
            string carne = NovoCarne().installment;
            dynamic boletos = Dados(ListarBoletosCarnet.Execute(token, carne));
            Assert.Equal(3, (int)boletos.totalCount);
            // data[2] is the third installment; with three of 40 each, its value is 40.
            Assert.Equal(40m, (decimal)boletos.data[2].value);
        }

        [Fact]
        public void ExcluirCarne_exclui_as_parcelas()
        {
            dynamic carne = NovoCarne();
            Assert.True((bool)Dados(ExcluirCarne.Execute(token, (string)carne.installment)).deleted);
            // Deleting the carnet must also remove its charge, so looking up that charge id fails.
            Assert.False(ConsultarCobranca.Execute(token, (string)carne.id).success);
        }

        [Fact]
        public void CreateOrUpdateWebhook_liga_as_notificacoes_e_diz_se_salvou()
        {
            Assert.True(CreateOrUpdateWebhook.Execute(token, "pay_1"));
            // Reads the saved webhook back directly through HttpHelper, at a fixed local address
            // with the same key, bypassing the jobs.
            var http = new AsaasSDK.HttpHelper { BaseUrl = "http://127.0.0.1:18081/", Token = "chave-de-teste" };
            dynamic webhook = http.SendRequest(http.GetWebRequest("api/v3/webhook", "GET"), null);
            Assert.True((bool)webhook.enabled);
            Assert.False((bool)webhook.interrupted);
            // An empty key must make the job return false rather than throw.
            Assert.False(CreateOrUpdateWebhook.Execute(Token(""), "pay_1"));
        }

        [Fact]
        public void Recusa_da_API_da_success_false_com_o_texto_dela()
        {
            var resultado = CreateCharge.Execute(token, new Charge { billingType = "BOLETO", dueDate = vencimento, value = 10m });
            Assert.False(resultado.success);
            // The message is the job's prefix plus the API's error description, as AsException
            // builds it.
            Assert.Equal("Erro ao criar cobrança.\nCliente inválido ou não informado.", resultado.mensagem);
        }
    }
}
