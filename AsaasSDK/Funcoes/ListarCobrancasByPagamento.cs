/*
 * Fetches every charge received on a payment date, 100 per request, and merges all pages into one
 * ListChargesResponse. It appends the first reply's text to the log file and prints it. On an API
 * refusal it prints the error and returns null.
 */
using AsaasSDK.Objetos;
using Newtonsoft.Json;
using System;
using System.IO;

namespace AsaasSDK.Funcoes
{
    public class ListarCobrancasByPagamento
    {
        public static ListChargesResponse Execute(dynamic token, string DataPagamento, string log_json)
        {
            ListChargesResponse response = null;

            try
            {
                var endpoints = new Endpoints(typeof(ListarCobrancasByPagamento), token.Access_Token, token.Sandbox);

                var metodo = MetodosAPi.ListBoletos();

                var Parms = new { offset = 0, limit = 100, paymentDate = DataPagamento, status = "RECEIVED" };

                var json = endpoints.Request(metodo, Parms);              

                // Logging is best effort: any file error is swallowed so the listing continues.
                try
                {
                    if (!File.Exists(log_json))
                        File.Create(log_json).Dispose();

                    File.AppendAllText(log_json, json.ToString());
                }
                catch { }

                if (json != null)
                {
                    JsonSerializerSettings settings = new JsonSerializerSettings
                    {
                        DateFormatString = "dd/MM/yyyy"
                    };

                    response = JsonConvert.DeserializeObject<ListChargesResponse>(Convert.ToString(json), settings);
                    while (response.hasMore)
                    {
                        // The next page starts where the merged list ends. With 100 charges
                        // already held, the offset is 100, then 200, and so on until a page
                        // reports hasMore false.
                        var pagina = JsonConvert.DeserializeObject<ListChargesResponse>(Convert.ToString(endpoints.Request(metodo, new { offset = response.data.Count, limit = 100, paymentDate = DataPagamento, status = "RECEIVED" })), settings);
                        response.data.AddRange(pagina.data);
                        response.hasMore = pagina.hasMore;
                    }
                }
                Console.WriteLine(json);
            }
            catch (AsException ex)
            {
                // Only AsException is caught here; any other exception reaches the caller.
                Console.WriteLine(ex.Message);
            }
            return response;
        }
    }
}
