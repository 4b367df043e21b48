using System;
using AsaasSDK.Objetos;


namespace AsaasSDK.Funcoes
{
    public class ConsultarCobranca
    {
        /// <summary>
        /// Consulta a cobrança na API do Asaas, e retorna 
        /// o resultado da operação em formato "CommandResultAsaas".
        /// </summary>
        /// <param name="token">Dados de acesso (Access_Token e Sandbox).</param>
        /// <param name="id">Identificador da cobrança.</param>
        /// <returns></returns>        
        public static CommandResultAsaas Execute(dynamic token,string id)
        {
            try
            {
                return new CommandResultAsaas()
                {
                    success = true,
                    mensagem = "Cobrança encontrada com sucesso.\n",

                    data = new Endpoints(token.Access_Token, token.Sandbox).Request(MetodosAPi.GetDadosBoleto(id))
                };
            }
            catch (Exception ex)
            {
                return new CommandResultAsaas()
                {
                    success = false,
                    mensagem = "Erro ao encontrar cobrança.\n" + ex.Message,
                    data = ""
                };
            }
        }
    }


}
