/*
 * Brings the program in the updater's own folder up to date, then starts it. On load, running
 * instances are closed and the manifest update.txt is fetched from the base URL. Its first line is
 * compared with the local executable's file version. If they differ, each file listed from the
 * third line on is downloaded asynchronously into the folder, and the second line sets the
 * progress bar maximum. A pool thread watches the shared counters until every accepted file has
 * arrived and then starts the program; the static _stop flag ends that watch on success or on
 * failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.Threading;
using System.Diagnostics;
using System.IO;

namespace Atualizador
{
    public partial class frmAtualizar : Form
    {
        /// <summary>
        /// Each file name is appended directly to this base, so a configured value needs its
        /// trailing slash.
        /// </summary>
        private static string urlUpdate = ConfigurationManager.AppSettings["urlUpdate"] ?? "https://updates.example/update/";
        /// <summary>
        /// Only changes the window title, through the constructor.
        /// </summary>
        public static bool homologacao = false;
        /// <summary>
        /// The manifest, the downloaded files and the started executable are all resolved against
        /// this folder.
        /// </summary>
        private static string path = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
        /// <summary>
        /// Manifest line count minus the two header lines, reduced by one for each rejected path;
        /// the polling thread compares it with totalArquivosBaixados.
        /// </summary>
        private int totalArquivos;
        private int totalArquivosBaixados;
        /// <summary>
        /// Set by abrirEmissor and pararComErro to end the VereficaDownload loop, and reset just
        /// before that loop is queued.
        /// </summary>
        private static bool _stop;
        /// <summary>
        /// Holds the last BytesReceived per WebClient, so each progress event adds only that
        /// client's new kilobytes.
        /// </summary>
        private readonly Dictionary<object, long> bytesRecebidos = new Dictionary<object, long>();
        
        public static string currentVersion()
        {
            if (File.Exists(path + "\\ValbeVo.exe"))
            {
                return FileVersionInfo.GetVersionInfo(path + "\\ValbeVo.exe").FileVersion;
            }

            return "0.0.0.0";
        }

        /// <summary>
        /// Returns true only when the probe URL opens without an exception; the stream is disposed
        /// at once and never read.
        /// </summary>
        public static bool CheckForInternetConnection()
        {
            try
            {
                using (var client = new WebClient())
                using (client.OpenRead(ConfigurationManager.AppSettings["urlInternet"] ?? "http://www.google.com"))
                    return true;
            }
            catch
            {
                return false;
            }
        }
        public frmAtualizar()
        {
            InitializeComponent();
            if (homologacao) this.Text = this.Text + "(HOMOLOGAÇÃO)";
            // Without a connection, the message is shown and the process exits after a ten-second
            // pause, before the form ever loads.
            if (CheckForInternetConnection() == false)
            {
                MessageBox.Show("Conexões com a Internet não estão disponíveis.", "SYNC NF-e - Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                System.Threading.Thread.Sleep(10000);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// The first manifest line is the server version.
        /// </summary>
        private string getLatestVersion()
        {
            if (File.Exists(path + "\\update.txt"))
            {
                var linhas = File.ReadAllLines(path + "\\update.txt");
                return linhas[0];
            }
            return "0.0.0.0";
        }
        private string[] getAllFilesToDownload()
        {
            return File.ReadAllLines(path + "\\update.txt");
        }
        private void downloadFiles()
        {
            lbDownload.Text = "Executando Download...(" + totalArquivosBaixados + "/" + totalArquivos + ")";
            Application.DoEvents();
            string[] linhas = getAllFilesToDownload();
            // For example, a manifest of five lines gives three expected files, because lines one
            // and two are headers.
            totalArquivos = linhas.Length - 2;
            Application.DoEvents();
            int linha = 0;
            foreach (string arquivo in linhas)
            {
                linha++;
                if (linha <= 2)
                {
                    if (linha == 1)
                    {
                        File.WriteAllText(path + "\\versionserver.txt", arquivo);
                    }
                    else if (linha == 2)
                    {
                        progress_bar.Minimum = 0;
                        progress_bar.Maximum = int.Parse(arquivo);

                    }
                    continue;
                }
                string destino = path + "\\" + arquivo;
                // Entries that resolve outside the folder, such as ones with .. segments, are
                // skipped and removed from the expected count.
                if (!dentroDaPasta(destino))
                {
                    totalArquivos--;
                    continue;
                }
                // Each file gets its own WebClient, so downloads run concurrently and each
                // completion increments totalArquivosBaixados.
                WebClient webClient = new WebClient();
                webClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(webClient_DownloadProgressChanged);                
                webClient.DownloadFileCompleted += delegate(object senderD, AsyncCompletedEventArgs eD)
                {
                    if (eD.Error != null)
                    {
                        pararComErro(eD.Error);
                        return;
                    }
                    totalArquivosBaixados++;
                    lbDownload.Text = "Executando Download...(" + totalArquivosBaixados + "/" + totalArquivos + ")";
                    Application.DoEvents();
                    return;
                };

                webClient.DownloadFileAsync(new Uri(urlUpdate + arquivo), destino);
                
            }
            // With no accepted entries the polling thread never sees a positive total, so the
            // program is started here instead.
            if (totalArquivos == 0)
                abrirEmissor();

        }

        /// <summary>
        /// The separator appended to the base keeps a sibling folder that shares its prefix from
        /// matching: with base C:\App\, the path C:\AppX\f.dll is rejected. Paths that make
        /// GetFullPath throw return false.
        /// </summary>
        private static bool dentroDaPasta(string destino)
        {
            try
            {
                string basePath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string full = Path.GetFullPath(destino);
                return full.StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            progress_bar.Value = progress_bar.Maximum;
            lbDownload.Text = "Download Complete (" + totalArquivosBaixados + "/" + totalArquivos + ")";

        }

        void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            long anteriores;
            bytesRecebidos.TryGetValue(sender, out anteriores);
            bytesRecebidos[sender] = e.BytesReceived;
            // For example, a previous count of 3000 bytes and a new count of 5000 bytes give 4 - 2
            // = 2 kilobytes added. The result is capped at Maximum.
            progress_bar.Value = Math.Min(progress_bar.Maximum, progress_bar.Value + (int)(e.BytesReceived / 1024 - anteriores / 1024));
            Application.DoEvents();
        }

        /// <summary>
        /// Runs on a thread-pool thread and loops without waiting until _stop is set; control
        /// updates go through Invoke because the controls belong to the UI thread.
        /// </summary>
        private void VereficaDownload(Object info)
        {
            while (!_stop)
            {
                if (!_stop && totalArquivos > 0 && totalArquivos == totalArquivosBaixados)
                {
                    progress_bar.Invoke(new Action(() =>
                    {
                        progress_bar.Value = progress_bar.Maximum;
                        lbDownload.Text = "Download Complete";
                    }));
                    abrirEmissor();
                }
            }
        }

        /// <summary>
        /// Um download falhou: nada é iniciado, o erro é mostrado e o programa termina.
        /// </summary>
        private static void pararComErro(Exception erro)
        {
            _stop = true;
            MessageBox.Show(string.Format("Erro Fatal:\n{0}\n{1}", erro.Message, erro.InnerException), "SYNC NF-e - Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
            Application.Exit();
        }

        private static void abrirEmissor()
        {
            // _stop is set first so the polling loop ends. The application exits whether or not
            // the start succeeds.
            _stop = true;
            try
            {
                Process.Start(path + "\\ValbeVo.exe");
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(string.Format("Erro Fatal:\n{0}\n{1}", ex.Message, ex.InnerException), "SYNC NF-e - Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
            
            Application.Exit();
        }
        private void frmAtualizar_Load(object sender, EventArgs e)
        {

            try
            {
                string emissorName = "ValbeVo";
                // Asks every process with the program's name, compared case-insensitively, to
                // close its main window. If that request fails, the process is killed and the scan
                // stops. Any error here is ignored.
                Process[] procesos = Process.GetProcesses();
                foreach (Process proceso in procesos)
                {
                    if (proceso.ProcessName.ToUpper() == emissorName.ToUpper())
                        if (!proceso.CloseMainWindow())
                        {
                            proceso.Kill();
                            break;
                        }
                        else
                            proceso.Close();
                }
            }
            catch
            {
            }
            
            
            // An empty configured URL skips updating and starts the program directly.
            if (!string.IsNullOrEmpty(urlUpdate))
            {

                try
                {
                    WebClient webClient = new WebClient();
                    
                    // When the manifest arrives, a matching version starts the program at once;
                    // otherwise the listed files are downloaded. A failed manifest download stops
                    // everything.
                    webClient.DownloadFileCompleted += delegate(object senderD, AsyncCompletedEventArgs eD)
                    {
                        if (eD.Error != null)
                        {
                            pararComErro(eD.Error);
                            return;
                        }
                        //verefica se versão local é igual a do servidor
                        if (getLatestVersion() == currentVersion())
                        {
                            abrirEmissor();
                            return;
                        }
                        else
                        {
                            downloadFiles();
                            return;
                        }
                    };
                    webClient.DownloadFileAsync(new Uri(urlUpdate+"update.txt"), path + "\\update.txt");

                    _stop = false;
                    // This is queued after the manifest download has only been started, so the
                    // loop is already running when the files are counted.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(VereficaDownload), new object());
                    
                }
                catch (System.Exception ex)
                {
                    MessageBox.Show(string.Format("Erro Fatal:\n{0}\n{1}", ex.Message, ex.InnerException), "SYNC NF-e - Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.Close();
                    Application.Exit();

                }
            }
            else
            {
                abrirEmissor();
            }
        }
    }
}
