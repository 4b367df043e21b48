/*
 * Deletes a carnê through the Asaas API and returns the outcome as a CommandResultAsaas instead of
 * throwing. The token's Access_Token and Sandbox values set up an Endpoints instance, whose
 * Request call runs the route that MetodosAPi.DeleteCarne builds from the given id.
 */
using System;
using AsaasSDK.Objetos;
using Newtonsoft.Json;

namespace AsaasSDK.Funcoes
{
    public class ExcluirCarne
    {
        /// <summary>
        /// Exclui o carnê na API do Asaas, e retorna 
        /// o resultado da operação em formato "CommandResultAsaas".
        /// </summary>        
        /// <returns></returns>        
        public static CommandResultAsaas Execute(dynamic token, string id_do_carne)
        {
            try
            {
                return new CommandResultAsaas()
                {
                    success = true,
                    mensagem = "Carnê excluido com sucesso.\n",

                    data = new Endpoints(token.Access_Token, token.Sandbox).Request(MetodosAPi.DeleteCarne(id_do_carne))
                };
            }
            catch (Exception ex)
            {
                // Any exception lands here, including a runtime binder error when the dynamic
                // token lacks Access_Token or Sandbox.
                return new CommandResultAsaas()
                {
                    success = false,
                    mensagem = "Erro ao excluir carnê.\n" + ex.Message,
                    data = ""
                };
            }
        }
    }
}
