/*
 * Deletes one charge by id and reports it in a CommandResultAsaas. The reply goes in data, and any
 * exception, an API refusal included, is caught and returned as success false.
 */
using AsaasSDK.Objetos;
using System;

namespace AsaasSDK.Funcoes
{
    public class ExcluirCobranca
    {
        public static CommandResultAsaas Execute(dynamic token, String id_da_cobranca)
        {
            try
            {
                var endpoints = new Endpoints(typeof(ExcluirCobranca), token.Access_Token, token.Sandbox);

                // No body is sent; only the id handed to DeleteCharge selects the charge.
                var response = endpoints.Request(MetodosAPi.DeleteCharge(id_da_cobranca), null);

                return new CommandResultAsaas()
                {
                    success = true,
                    mensagem = "Cobranca excluida com sucesso.\n",
                    data = response
                };
            }
            catch (Exception ex)
            {
                return new CommandResultAsaas()
                {
                    success = false,
                    mensagem = "Erro ao excluir cobranca.\n" + ex.Message,
                    data = ""
                };
            }
        }
    }
}
