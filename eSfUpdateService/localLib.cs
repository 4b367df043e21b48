using System;
using System.Configuration;
using System.IO;
using System.Net;
using eSfManagerSigned.Utils;
using log4net;
using nordeZa;

namespace eSfManagerSigned
{
    /// <summary>
    /// Configurações do serviço (appSettings do seu config) e acesso ao site de atualização.
    /// </summary>
    public class localLib
    {
        private readonly ILog _log;

        public localLib(ILog log)
        {
            _log = log;
        }

        public string getMsg(string key)
        {
            return ConfigurationManager.AppSettings[key];
        }

        public void setMsg(string key, string value, GATracking gaTracking)
        {
            try
            {
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                config.AppSettings.Settings.Remove(key);
                config.AppSettings.Settings.Add(key, value);
                config.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
            }
            catch (Exception ex)
            {
                _log.Error("Erro ao gravar a configuração " + key + ": " + ex.Message);
                gaTracking.TrackException(ex.Message, "0");
            }
        }

        /// <summary>
        /// Se o endereço responde.
        /// </summary>
        public bool IsConnectedWeb(string url, GATracking gaTracking)
        {
            try
            {
                using (var client = new WebClient())
                using (client.OpenRead(url))
                    return true;
            }
            catch (Exception ex)
            {
                _log.Warn("Sem resposta de " + url + ": " + ex.Message);
                gaTracking.TrackException(ex.Message, "0");
                return false;
            }
        }

        /// <summary>
        /// Baixa o XML de versão deste sistema para a pasta Download do serviço, com o nome do fim
        /// do seu endereço.
        /// </summary>
        public void atualizarXml(GATracking gaTracking)
        {
            try
            {
                string endereco = getMsg(versaoWin(SistemaOperCodigo(), 2, Is64BitOperatingSystem()));
                string pasta = Helper.ObterDiretorioArquivosBelritixSynonor() + "Download";
                Directory.CreateDirectory(pasta);
                using (var client = new WebClient())
                    client.DownloadFile(endereco, pasta + @"\" + endereco.Substring(endereco.LastIndexOf('/') + 1));
            }
            catch (Exception ex)
            {
                _log.Error("Erro ao atualizar o XML de versão: " + ex.Message);
                gaTracking.TrackException(ex.Message, "0");
            }
        }

        public static bool Is64BitOperatingSystem()
        {
            return Environment.Is64BitOperatingSystem;
        }

        /// <summary>
        /// Versão do Windows como número (61 = Windows 7, 100 = Windows 10); 0 fora do Windows.
        /// </summary>
        public int SistemaOperCodigo()
        {
            OperatingSystem so = Environment.OSVersion;
            return so.Platform == PlatformID.Win32NT ? so.Version.Major * 10 + so.Version.Minor : 0;
        }

        /// <summary>
        /// Chave das configurações com o endereço, para este sistema, do instalador (tipo 1) ou do
        /// XML de versão (tipo 2).
        /// </summary>
        public string versaoWin(int so, int tipo, bool is64)
        {
            string sistema = so >= 100 ? "Win10" : so >= 62 ? "Win8" : so == 61 ? "Win7" : so > 0 ? "WinAntigo" : "Outro";
            return (tipo == 1 ? "setup" : "xmlVersao") + sistema + (is64 ? "x64" : "x86");
        }
    }
}
