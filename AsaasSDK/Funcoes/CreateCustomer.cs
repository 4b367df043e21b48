/*
 * Registers a customer through the API, with the object given as the request body. Any exception
 * becomes a failed result instead of escaping to the caller.
 */
using AsaasSDK.Objetos;
using System;

namespace AsaasSDK.Funcoes
{
    public class CreateCustomer
    {
        public static CommandResultAsaas Execute(dynamic token, dynamic customer)
        {
            try
            {
                // typeof(CreateCustomer) does not change the request; only the key and the Sandbox
                // flag from token pick the address and credentials.
                var endpoints = new Endpoints(typeof(CreateCustomer), token.Access_Token, token.Sandbox);

                var response = endpoints.Request(MetodosAPi.CreateCustomer(), customer);

                return new CommandResultAsaas()
                {
                    success = true,
                    mensagem = "Cliente cadastrado com sucesso.\n",
                    data = response
                };
            }
            catch (Exception ex)
            {
                // On failure, callers that read members of data get an empty string, not the API
                // reply.
                return new CommandResultAsaas()
                {
                    success = false,
                    mensagem = "Erro ao cadastrar cliente.\n" + ex.Message,
                    data = ""
                };
            }
        }
    }
}
