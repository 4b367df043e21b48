/*
 * Creates a charge through the API and turns the outcome into a CommandResultAsaas. On success the
 * reply is the data. On any exception, including an API refusal, success is false and the message
 * is the fixed prefix plus the exception text.
 */
using AsaasSDK.Objetos;
using System;
using System.Dynamic;

namespace AsaasSDK.Funcoes
{
    public class CreateCharge
    {
        public static CommandResultAsaas Execute(dynamic token, dynamic charge)
        {
            try
            {
                // The type argument leaves the request unchanged. token is bound at run time, so
                // it needs Access_Token and Sandbox members, and a missing one throws inside the
                // try.
                var endpoints = new Endpoints(typeof(CreateCharge), token.Access_Token, token.Sandbox);
               
                var response = endpoints.Request(MetodosAPi.CreateCharge(), charge);

                return new CommandResultAsaas()
                {
                    success = true,
                    mensagem = "Cobrança criada com sucesso.\n",
                    data = response
                };
            }
            catch (Exception ex)
            {
                // data is an empty string here, not null.
                return new CommandResultAsaas()
                {
                    success = false,
                    mensagem = "Erro ao criar cobrança.\n" + ex.Message,
                    data = ""
                };
            }
        }
    }
}
