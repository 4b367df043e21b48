using System;
using AsaasSDK.Objetos;
using Newtonsoft.Json;

namespace AsaasSDK.Funcoes
{
    public class CreateCarnet
    {

        /// <summary>
        /// Cria o carnê na API do Asaas, e retorna 
        /// o resultado da operação em formato "CommandResultAsaas".
        /// </summary>
        /// <param name="token">Dados de acesso (Access_Token e Sandbox).</param>
        /// <param name="carnet">Dados do carnê.</param>
        public static CommandResultAsaas Execute(dynamic token, dynamic carnet)
        {
            try
            {

                return new CommandResultAsaas()
                {
                    success = true,
                    mensagem = "Carnê criado com sucesso.\n",

                    data = new Endpoints(token.Access_Token, token.Sandbox).Request(MetodosAPi.CreateCarnet(), carnet)
                };
            }
            catch (Exception ex)
            {
                return new CommandResultAsaas()
                {
                    success = false,
                    mensagem = "Erro ao criar carnê.\n" + ex.Message,
                    data = ""
                };
            }
        }
    }
}
