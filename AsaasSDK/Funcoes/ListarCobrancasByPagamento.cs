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
                var obj = new Endpoints(typeof(ListarCobrancasByPagamento), token.Access_Token, token.Sandbox);

                var Url = MetodosAPi.ListBoletos();

                var Parms = new { offset = 0, limit = 100, paymentDate = DataPagamento, status = "RECEIVED" };

                var request = obj.Request(Url, Parms);              

                try
                {
                    if (!File.Exists(log_json))
                        File.Create(log_json).Dispose();

                    File.AppendAllText(log_json, request.ToString());
                }
                catch { }

                if (request != null)
                {
                    JsonSerializerSettings settings = new JsonSerializerSettings
                    {
                        DateFormatString = "dd/MM/yyyy"
                    };

                    response = JsonConvert.DeserializeObject<ListChargesResponse>(Convert.ToString(request), settings);
                    while (response.hasMore)
                    {
                        var pagina = JsonConvert.DeserializeObject<ListChargesResponse>(Convert.ToString(obj.Request(Url, new { offset = response.data.Count, limit = 100, paymentDate = DataPagamento, status = "RECEIVED" })), settings);
                        response.data.AddRange(pagina.data);
                        response.hasMore = pagina.hasMore;
                    }
                }
                Console.WriteLine(request);
            }
            catch (AsException up)
            {
                Console.WriteLine(up.Message);
            }
            return response;
        }
    }
}
