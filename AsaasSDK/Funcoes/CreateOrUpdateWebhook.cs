/*
 * Registers the webhook that receives charge notifications for the account the token identifies,
 * and tells the caller only whether the API replied with a webhook object.
 */
using AsaasSDK.Objetos;
using System;

namespace AsaasSDK.Funcoes
{
    public class CreateOrUpdateWebhook
    {
        /// <summary>
        /// Função para enviar as notifições das cobranças para o endereço contido no método.
        /// </summary>
        public static bool Execute(dynamic token, string GUIDBoletoNow)
        {
            // This line sits outside the try, so a token without Access_Token or Sandbox throws to
            // the caller instead of returning false.
            Endpoints endpoints = new Endpoints(token.Access_Token, token.Sandbox);
            try
            {
                var webhook = endpoints.Request(MetodosAPi.CreateOrUpdateWebhook(), new
                {
                    url = "https://notification.example/api/StatusPagamento/Asaas",
                    email = "notification@notification.example",
                    enabled = true,
                    interrupted = false,
                    apiVersion = 3
                });

                if (webhook != null)
                {
                    // The result is true only when the response's object field equals "webhook". A
                    // null response, any other value or an exception gives false.
                    return webhook.@object == "webhook";
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
