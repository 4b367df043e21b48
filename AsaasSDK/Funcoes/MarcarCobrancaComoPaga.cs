/*
 * Records a charge as paid through the API, with param as the request body. The reply, or the
 * caught exception's text, is wrapped in a CommandResultAsaas.
 */
using AsaasSDK.Objetos;
using System;

namespace AsaasSDK.Funcoes
{
    public class MarcarCobrancaComoPaga
    {
        public static CommandResultAsaas Execute(dynamic token, String id_da_cobranca, dynamic param)
        {
            try
            {
                var endpoints = new Endpoints(typeof(MarcarCobrancaComoPaga), token.Access_Token, token.Sandbox);

                // param carries paymentDate and value, as the example and tests send it; the tests
                // then expect status RECEIVED_IN_CASH in the reply.
                var response = endpoints.Request(MetodosAPi.MarcarCobrancaComoPaga(id_da_cobranca), param);

                return new CommandResultAsaas()
                {
                    success = true,
                    mensagem = "Cobrança marcada como paga com sucesso.\n",
                    data = response
                };
            }
            catch (Exception ex)
            {
                return new CommandResultAsaas()
                {
                    success = false,
                    mensagem = "Erro ao marcar cobrança como paga.\n" + ex.Message,
                    data = ""
                };
            }
        }
    }
}
