/*
 * Reads one value out of an XML file whose path arrives as a SecureString. Any failure is logged
 * and reported to analytics, and an empty string is returned instead of throwing.
 */
using System;
using System.IO;
using System.Net;
using System.Security;
using System.Xml;
using log4net;
using nordeZa;

namespace eSfManagerSigned
{
    public class UpdateFile
    {
        private readonly ILog _log;
        private readonly GATracking _gaTracking;

        public UpdateFile(ILog log, GATracking gaTracking)
        {
            _log = log;
            _gaTracking = gaTracking;
        }

        /// <summary>
        /// Texto do primeiro elemento <paramref name="tag"/> do arquivo XML em <paramref name="path"/>;
        /// vazio quando não há o elemento ou o arquivo.
        /// </summary>
        public string readXml(SecureString path, string tag)
        {
            try
            {
                var xml = new XmlDocument();
                // NetworkCredential turns the SecureString into a plain path string for
                // File.OpenRead; the stream closes once the document has loaded.
                using (var arquivo = File.OpenRead(new NetworkCredential(string.Empty, path).Password))
                    xml.Load(arquivo);
                XmlNode elemento = xml.GetElementsByTagName(tag).Item(0);
                return elemento == null ? string.Empty : elemento.InnerText.Trim();
            }
            catch (Exception ex)
            {
                _log.Error("Erro ao ler o XML: " + ex.Message);
                // Passes "0" as the fatal argument of the analytics hit.
                _gaTracking.TrackException(ex.Message, "0");
                return string.Empty;
            }
        }
    }
}
