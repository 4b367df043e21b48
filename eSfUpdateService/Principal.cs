/*
 * Runs as a Windows service that periodically checks whether a newer version is published and, if
 * so, leaves a marker file for the update to be picked up. OnStart runs one check synchronously
 * and then enables a repeating timer, whose Elapsed handler repeats the same check. Each check
 * reads the interval from app settings, tests web access, refreshes the local XMLs, and then
 * compares the first line of version.txt with the version read from the local XML. Progress and
 * errors go to both log4net and the Windows event log; exceptions are caught in both entry points,
 * so one failed check does not stop the service.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using System.ServiceProcess;
using System.Timers;
using eSfManagerSigned;
using eSfManagerSigned.Utils;
using nordeZa;
using log4net.Config;

namespace eSfUpdateService
{
    public class Principal : ServiceBase
    {
        /// <summary>
        /// Base folder for every path built here. Paths are formed by plain concatenation, such as
        /// EXEPATH + "Download", so the value must end with a directory separator.
        /// </summary>
        private static readonly string EXEPATH = Helper.ObterDiretorioArquivosBelritixSynonor();

        private readonly log4net.ILog _log =
           log4net.LogManager.GetLogger(typeof(Program));

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// AutoReset is set to true in the constructor, so the handler fires repeatedly at the
        /// current Interval until OnStop stops it.
        /// </summary>
        public Timer _timer;
        private readonly GATracking _gaTracking;
        private localLib lclib;
        private UpdateFile updateFile;

        protected override void Dispose(bool disposing)
        {
           if (disposing && (components != null))
           {
              components.Dispose();
           }
           base.Dispose(disposing);
        }
        
        public Principal()
        {
            _gaTracking = new GATracking(_log);
            updateFile = new UpdateFile(_log, _gaTracking);
            lclib = new localLib(_log);

            // This property is set before XmlConfigurator.Configure, so the log4net configuration
            // can use the base folder when it resolves its appender paths.
            log4net.GlobalContext.Properties["DiretorioArquivosBelritixSynonor"] = EXEPATH;
            XmlConfigurator.Configure();

            _timer = new Timer();
            _timer.AutoReset = true;
            _timer.Elapsed += OnElapsedEvent;

            InitializeComponent();
        }

        private void InitializeComponent()
        {
            ServiceName = "EldaVel";
        }

        protected override void OnStart(string[] args)
        {
            try
            {
                XmlConfigurator.Configure();
                string versaoExecutando = Assembly.GetExecutingAssembly().GetName().Version.ToString();

                WriteToEventLog("Início do serviço: " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " Versão: " + versaoExecutando);

                _log.Info("Início do serviço: " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " Versão: " + versaoExecutando);

                ExecutarAtualizacaoRenovador();

                _log.Info("Finalizando o inicio do serviço: " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
            }
            catch (Exception ex)
            {
                _gaTracking.TrackException(ex.Message, "1");
                _log.Error(ex.Message);
                WriteToEventLog("Erro na execução do processo: " + ex.Message);
            }
            // This runs after the try/catch, so the periodic checks start even when the first
            // check throws.
            _timer.Enabled = true;
        }

        private void fecharProcesso(string nomeProcesso)
        {
            // Only the first process whose name starts with the given prefix is killed. For
            // example, the prefix "abc" would match "abcd", and the loop then stops.
            foreach (Process clsProcess in Process.GetProcesses())
            {
                if (clsProcess.ProcessName.StartsWith(nomeProcesso))
                {
                    clsProcess.Kill();
                    break;
                }
            }
        }

        protected override void OnStop()
        {
            _timer.Stop();
            WriteToEventLog("Finalizado o serviço: " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
            _log.Info("Finalizado o serviço: " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
        }

        private void OnElapsedEvent(object sender, ElapsedEventArgs e)
        {
            try
            {
                _log.Info("eSfUpdateService - Inicio Tick");
                ExecutarAtualizacaoRenovador();
            }
            catch (Exception ex)
            {
               _gaTracking.TrackException(ex.Message, "1");
               WriteToEventLog("Erro na execução do processo: " + ex.Message);
               _log.Error(ex.Message);
            }
            _log.Info("eSfUpdateService - Fim Tick");
        }
        
        private void ExecutarAtualizacaoRenovador()
        {
            // The setting is in minutes. It is read on every check, so changing the config alters
            // later intervals without restarting the service.
            string strTimer = ConfigurationManager.AppSettings["intervaloVerifVersao"];
            if (string.IsNullOrEmpty(strTimer))
                throw new ArgumentException("O parâmetro deve ser preenchido no config da aplicação !", "intervaloVerifVersao");

            int intervaloVerifica = 0;
            // Only a positive integer replaces the interval. For example, "5" becomes 5 * 60000 =
            // 300000 ms. Text that is not a number, or is zero or negative, keeps the current
            // interval.
            if (!string.IsNullOrWhiteSpace(strTimer)
                && int.TryParse(strTimer, out intervaloVerifica)
                && intervaloVerifica > 0
                && !_timer.Interval.Equals(intervaloVerifica))
            {
                _timer.Interval = (intervaloVerifica * 60000);
            }
            WriteToEventLog("Executando o atualizador.");
            _log.Info("Executando o atualizador.");
            string link_check = lclib.getMsg("sitesetup");
            WriteToEventLog("Link check: " + link_check);
            _log.Info("Link check: " + link_check);
            // XML refresh and the version comparison run only when the check link is reachable.
            // Otherwise only the event log notes the lack of access.
            if (lclib.IsConnectedWeb(link_check, _gaTracking))
            {
                WriteToEventLog("Verificando os XMLs.");
                _log.Info("Verificando os XMLs");
                lclib.atualizarXml(_gaTracking);
                WriteToEventLog("Verificando a atualização.");
                atualizaRenovador();
            }
            else
                WriteToEventLog("Sem acesso a internet.");
        }

        private void atualizaRenovador()
        {
            _log.Info("Iniciada a verificação de atualização do assistente");
            VersionStringComparer compVersao = new VersionStringComparer();
            string versaoTxt = buscarVersaoTxt();
            WriteToEventLog("Txt Versão atual:" + versaoTxt);
            _log.Info("Txt Versão atual:" + versaoTxt);
            // An empty version.txt, or a missing one, skips the comparison entirely, so no marker
            // file is written.
            if (!string.IsNullOrWhiteSpace(versaoTxt))
            {
                // The path is HTML-decoded, single quotes are doubled, and "../" and "..\"
                // sequences are removed before the path is used.
                string xmlVerifica = System.Web.HttpUtility.HtmlDecode(getXmlLocal()).Replace("'", "''")
                                                                                    .Replace("../", "")
                                                                                    .Replace("..\\", "");
                _log.Info("XML local:" + xmlVerifica);
                WriteToEventLog("XML local:" + xmlVerifica);
                // The path is copied one character at a time into a SecureString, because readXml
                // takes it in that form.
                var caminhoXml = new SecureString();
                for (var i = 0; i < xmlVerifica.Length; i++)
                    caminhoXml.AppendChar(xmlVerifica[i]);

                string vrXmlString = updateFile.readXml(caminhoXml, "versao-assistente");

                int count = vrXmlString.Where(v => v.Equals('.')).Count();
                if (count == 3)
                {
                    vrXmlString = vrXmlString.Substring(0, vrXmlString.LastIndexOf("."));
                }

                if (!string.IsNullOrWhiteSpace(vrXmlString))
                {
                    WriteToEventLog("XML versão atual:" + vrXmlString);
                    _log.Info("XML versão atual:" + vrXmlString);
                    // The local version counts as up to date when it compares equal to or greater
                    // than the XML version. For example, "2.1.0" against "2.1.1" gives a result
                    // below zero, which triggers the marker file.
                    bool atualizado = compVersao.Compare(versaoTxt, vrXmlString) > -1;
                    if (!atualizado)
                    {
                        string vrArquivoTxt = string.Format(@"{0}UpdateBelritix\Update.txt", EXEPATH);
                        Directory.CreateDirectory(string.Format(@"{0}UpdateBelritix", EXEPATH));
                        // An existing Update.txt is left as it is. Only the first outdated check
                        // writes the "dd/MM/yyyy|version" line, for example "01/02/2024|2.1.1".
                        if (!File.Exists(vrArquivoTxt))
                        {
                            _log.Info("Criação do arquivo Update.txt");
                            StreamWriter sw = File.AppendText(vrArquivoTxt);
                            sw.WriteLine(DateTime.Today.ToString("dd/MM/yyyy") + "|" + vrXmlString);
                            sw.Close();
                        }
                    }
                    else
                    {
                        _log.Info("Assistente já está atualizado");
                    }
                }
                else
                {
                    _log.Warn("Não conseguiu carregar informação \'versao-assistente\' do XML local.");
                }
            }
            else
            {
                _log.Info("Version.txt está vazio.");
            }
        }

        /// <summary>
        /// Returns the local download path, not the XML content. The file name is taken from the
        /// last '/' segment of the second configured value. For example, "x/y/setup.xml" gives
        /// EXEPATH + "Download\setup.xml". This method also refreshes the XMLs again.
        /// </summary>
        private string getXmlLocal()
        {
            bool is64 = localLib.Is64BitOperatingSystem();
            int sistemaOper = lclib.SistemaOperCodigo();
            WriteToEventLog("Buscando XML de configuração.");
            _log.Info("Buscando XML de configuração.");
            lclib.atualizarXml(_gaTracking);
            string strarquivoxmlversao = lclib.getMsg(lclib.versaoWin(sistemaOper, 1, is64));
            string arquivoexe = lclib.getMsg(lclib.versaoWin(sistemaOper, 2, is64));

            Directory.CreateDirectory(EXEPATH + "Download");

            var arrXml = arquivoexe.Split('/');
            var localArquivo = EXEPATH + @"Download\" + arrXml[arrXml.Length - 1];

            return localArquivo;
        }

        private string buscarVersaoTxt()
        {
            WriteToEventLog("Busca da versão local.");
            string pathSourceDir = string.Format(@"{0}UpdateBelritix", EXEPATH);
            // Environment variables in the path are expanded. Both the expanded folder and the raw
            // folder are created, so the read below never fails for lack of a directory.
            string pathUserProfileDir = Environment.ExpandEnvironmentVariables(pathSourceDir);
            WriteToEventLog(string.Format("User profile: '{0}'", pathUserProfileDir));
            _log.InfoFormat("User profile: '{0}'", pathUserProfileDir);

            Directory.CreateDirectory(pathUserProfileDir);
            Directory.CreateDirectory(pathSourceDir);
            string localArquivoTxt = pathUserProfileDir + @"\version.txt";
            string versao = string.Empty;

            if (File.Exists(localArquivoTxt))
            {
                using (StreamReader file = File.OpenText(localArquivoTxt))
                {
                    // Only the first line is used, with spaces, CR and LF trimmed from both ends.
                    // A missing file or an empty file gives string.Empty.
                    string linha = file.ReadLine();
                    string verificaVersao = linha != null ? linha.Trim(new char[] { ' ', '\r', '\n' }) : null;
                    if (verificaVersao != null)
                        versao = verificaVersao;
                }
            }
            return versao;
        }

        private void setData()
        {
            DateTime ultimaAnalise = System.DateTime.Now.Date;
            WriteToEventLog("Data da ultima atualização:");
            // Stores today's date, without the time, under "ultimaAnalise" in dd/MM/yyyy form
            // through lclib.
            lclib.setMsg("ultimaAnalise", ultimaAnalise.ToString("dd/MM/yyyy"), _gaTracking);
            WriteToEventLog("Fixar a data da ultima atualização: " + ultimaAnalise.ToString("dd/MM/yyyy"));
        }

        private static void WriteToEventLog(string message)
        {
            string logName = "EldaVel";
            EventLog log = new EventLog();
            // The event source is registered on first use, with the same name used for both the
            // source and the log. Registering a source requires rights to write to the registry.
            if (!EventLog.SourceExists(logName))
            {
                EventLog.CreateEventSource(logName, logName);
            }
            log.Source = logName;
            log.EnableRaisingEvents = true;
            log.WriteEntry(message);
            // Each call creates, writes to and disposes its own EventLog instance, so no handle is
            // kept between messages.
            log.Dispose();
        }
    }
}
