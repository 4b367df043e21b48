/*
 * Sends API calls over WebRequest. GetWebRequest joins BaseUrl and an endpoint, sets a JSON
 * content type and puts Token in an access_token header. SendRequest then writes any body as JSON
 * and parses the reply. BaseUrl and Token are read when each request is built, so they must be set
 * before GetWebRequest is called.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;

namespace AsaasSDK
{
    public class HttpHelper
    {
        private string baseUrl;
        private string token;

        public string BaseUrl { get => baseUrl; set => baseUrl = value; }
        public string Token { get => token; set => token = value; }

        public WebRequest GetWebRequest(string endpoint, string method)
        {
            var request = WebRequest.Create(string.Format("{0}{1}", baseUrl, endpoint));
            request.Method = method;
            request.ContentType = "application/json";

            request.Headers.Add("access_token", token);

            return request;
        }

        public object SendRequest(WebRequest request, object body)
        {
            // When body is null, nothing is written for any verb, and control goes straight to
            // reading the response.
            if (!request.Method.Equals("GET") && body != null)
            {
                using (var stream = request.GetRequestStream())
                {
                    // JObject.FromObject requires a body that serializes to a JSON object; arrays
                    // or primitives throw here.
                    byte[] toBytes = Encoding.UTF8.GetBytes(JObject.FromObject(body).ToString());

                    stream.Write(toBytes, 0, toBytes.Length);
                }
            }
            else if (request.Method.Equals("GET") && body != null)
            {
                // HttpWebRequest normally refuses a request stream for GET. These steps read its
                // non-public CurrentMethod and set ContentBodyNotAllowed to false so that
                // GetRequestStream below succeeds.
                Type type = request.GetType();
                var currentMethod = type.GetProperty("CurrentMethod", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(request, BindingFlags.Default, null, null, null);
                var methodType = currentMethod.GetType();
                methodType.GetField("ContentBodyNotAllowed", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(currentMethod, false);

                using (StreamWriter sw = new StreamWriter(request.GetRequestStream()))
                {
                    string json = JObject.FromObject(body).ToString();
                    sw.Write(json);
                }
            }

            // GetResponse throws WebException for error status codes, so only successful replies
            // reach the parsing below.
            using (var response = request.GetResponse())
            {
                var streamReader = new System.IO.StreamReader(response.GetResponseStream());
                object modelo = new { };
                // The whole reply is read into one string, then deserialized using the empty
                // anonymous object as the type template.
                return JsonConvert.DeserializeAnonymousType(streamReader.ReadToEnd(), modelo);
            }
        }
    }
}
