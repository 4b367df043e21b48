using System;
using AsaasSDK.Objetos;
using Newtonsoft.Json;

namespace AsaasSDK.Funcoes
{
    public class EditCharge
    {
        /// <summary>
        /// Edita a cobrança do Asaas, e retorna 
        /// o resultado da operação em formato "CommandResultAsaas".
        /// </summary>
        /// <param name="token">Dados de acesso (Access_Token e Sandbox).</param>
        /// <param name="param">Dados alterados da cobrança.</param>
        /// <param name="GUIDBoletoNow">Identificador da cobrança.</param>
        public static CommandResultAsaas Execute(dynamic token, dynamic param, string GUIDBoletoNow)
        {
            try
            {
                var endpoints = new Endpoints(token.Access_Token, token.Sandbox);


                return new CommandResultAsaas()
                {
                    success = true,
                    mensagem = "Cobrança alterada com sucesso.\n",

                    data = endpoints.Request(MetodosAPi.EditCharge(GUIDBoletoNow), param)
                };
            }
            catch (Exception ex)
            {
                return new CommandResultAsaas()
                {
                    success = false,
                    mensagem = "Erro ao alterar cobrança.\n" + ex.Message,
                    data = ""
                };
            }
        }
    }
}
