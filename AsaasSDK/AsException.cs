using System;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace AsaasSDK
{
    /// <summary>
    /// An error status from the API. The message is the description of each error in the reply
    /// {"errors":[{"code":..,"description":..}]}, or the status itself when the reply has none.
    /// </summary>
    public class AsException : Exception
    {
        public AsException(WebException erro) : base(Descricao(erro), erro)
        {
        }

        private static string Descricao(WebException erro)
        {
            using (var reader = new StreamReader(erro.Response.GetResponseStream()))
            {
                try
                {
                    return string.Join("\n", JObject.Parse(reader.ReadToEnd())["errors"].Select(e => (string)e["description"]));
                }
                catch (Exception)
                {
                    return erro.Message;
                }
            }
        }
    }
}
