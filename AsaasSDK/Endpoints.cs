/*
 * Sends one API call described by a MetodosAPi ValuePair through HttpHelper. The base URL is the
 * production or the sandbox API, each ending with a slash; the calling program's appSettings keys
 * "AsaasUrlProducao" and "AsaasUrlSandbox" replace them. An error status from the API becomes an
 * AsException that carries the API's error text.
 */
using System;
using System.Configuration;
using System.Net;
using AsaasSDK.Objetos;

namespace AsaasSDK
{
    public class Endpoints
    {
        private readonly HttpHelper http = new HttpHelper();

        public Endpoints(string token, bool sandbox)
        {
            http.Token = token;
            http.BaseUrl = sandbox
                ? ConfigurationManager.AppSettings["AsaasUrlSandbox"] ?? "https://sandbox.asaas.com/"
                : ConfigurationManager.AppSettings["AsaasUrlProducao"] ?? "https://www.asaas.com/";
        }

        /// <summary>
        /// The caller names itself; the request is the same as without it.
        /// </summary>
        public Endpoints(Type caller, string token, bool sandbox) : this(token, sandbox)
        {
        }

        public dynamic Request(ValuePair metodo, object body = null)
        {
            try
            {
                return http.SendRequest(http.GetWebRequest(metodo.route, metodo.method), body);
            }
            catch (WebException ex) when (ex.Response != null)
            {
                throw new AsException(ex);
            }
        }
    }
}
