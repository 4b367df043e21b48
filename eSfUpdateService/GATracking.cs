using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Net;
using log4net;

namespace nordeZa
{
    public class GATracking
    {
        private readonly ILog _log;

        public GATracking(ILog log)
        {
            _log = log;
        }

        /// <summary>
        /// Envia a exceção como um hit de analytics ao coletor da chave "gaUrl", com o id da chave
        /// "gaTrackingId", sem esperar pela resposta. Quando não consegue, só registra no log.
        /// </summary>
        public void TrackException(string description, string fatal)
        {
            try
            {
                var client = new WebClient();
                client.UploadValuesCompleted += (sender, e) =>
                {
                    if (e.Error != null)
                        _log.Warn("Não foi possível enviar a exceção ao analytics: " + e.Error.Message);
                    client.Dispose();
                };
                client.UploadValuesAsync(new Uri(ConfigurationManager.AppSettings["gaUrl"]), new NameValueCollection
                {
                    { "v", "1" },
                    { "tid", ConfigurationManager.AppSettings["gaTrackingId"] },
                    { "cid", Environment.MachineName },
                    { "t", "exception" },
                    { "exd", description },
                    { "exf", fatal }
                });
            }
            catch (Exception ex)
            {
                _log.Warn("Não foi possível enviar a exceção ao analytics: " + ex.Message);
            }
        }
    }
}
