/*
 * Deletes one charge through the Asaas API with the token's access token and sandbox flag, and
 * reports the outcome as a CommandResultAsaas instead of throwing.
 */
using System;
using AsaasSDK.Objetos;

namespace AsaasSDK.Funcoes
{
    public class CancelarCobranca
    {
        /// <summary>
        /// Função para excluir uma cobrança na Asaas
        /// </summary>
        public static CommandResultAsaas Execute(dynamic token, string id_da_cobranca)
        {
            try
            {
                // The token is dynamic, so a token without Access_Token or Sandbox fails only at
                // runtime, and that failure lands in the catch below.
                Endpoints endpoints = new Endpoints(token.Access_Token, token.Sandbox);
                var cobranca = endpoints.Request(MetodosAPi.DeleteCharge(id_da_cobranca), null);

                return new CommandResultAsaas(false)
                {
                    success = true,
                    mensagem = "Cobranca excluida com sucesso.\n",
                    data = cobranca
                };
            }
            catch (Exception ex)
            {
                // Any exception becomes a failed result whose message ends with the exception
                // text, and data is an empty string rather than null.
                return new CommandResultAsaas(false)
                {
                    success = false,
                    mensagem = "Erro ao excluir cobranca.\n" + ex.Message,
                    data = "",
                };
            }
        }
    }
}
