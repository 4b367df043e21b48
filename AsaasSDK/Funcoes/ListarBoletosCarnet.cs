/*
 * Fetches the boletos that belong to one carnê by its id and returns them in a CommandResultAsaas,
 * turning any failure into a result with success false.
 */
using System;
using AsaasSDK.Objetos;
using Newtonsoft.Json.Linq;

namespace AsaasSDK.Funcoes
{
    public class ListarBoletosCarnet
    {
        public static CommandResultAsaas Execute(dynamic token, string idCarnet)
        {
            try
            {
                Endpoints endpoints = new Endpoints(token.Access_Token, token.Sandbox);
                // The request is sent with a null body, and the response is passed through
                // unchanged as the result's data.
                var boletos = endpoints.Request(MetodosAPi.ListBoletosCarnet(idCarnet), null);

                return new CommandResultAsaas(false)
                {
                    success = true,
                    mensagem = "Boletos do carnê carregado com sucesso.\n",
                    data = boletos,
                };
            }
            catch (Exception ex)
            {
                // Errors end here, including a token without the expected members, with the
                // exception message appended and an empty string as data.
                return new CommandResultAsaas(false)
                {
                    success = false,
                    mensagem = "Erro ao consultar boletos do carnê.\n" + ex.Message,
                    data = "",
                };
            }
        }
    }
}
