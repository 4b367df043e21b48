/*
 * Runs the updater as a separate mono process in a fresh temporary folder. Each test rewrites the
 * updater's config to point it at a different list of the update site. The outcome is judged from
 * the files left behind and from the error window it shows.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The updater run as a user runs it (mono Atualizador.exe on the X display of DISPLAY), from a
    /// folder of its own beside the ValbeVo stand-in, against the stand-in update site.
    /// </summary>
    [Collection("stubs")]
    public class AtualizadorTests : IDisposable
    {
        /// <summary>
        /// The run folder sits inside a new random folder, so its parent holds nothing else and a
        /// file written outside the run folder can be detected.
        /// </summary>
        private readonly string pasta = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "run");
        private Process atualizador;

        private Process Atualizar(string de, string para)
        {
            Directory.CreateDirectory(pasta);
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string arquivo in Directory.GetFiles(bin, "*.dll"))
                File.Copy(arquivo, Path.Combine(pasta, Path.GetFileName(arquivo)));
            File.Copy(Path.Combine(bin, "Atualizador.exe"), Path.Combine(pasta, "Atualizador.exe"));
            File.Copy(Path.Combine(bin, "ValbeVo.exe"), Path.Combine(pasta, "ValbeVo.exe"));
            // Copies the config with every occurrence of de replaced by para; this is how each
            // test picks which list or address the updater uses.
            File.WriteAllText(Path.Combine(pasta, "Atualizador.exe.config"), File.ReadAllText(Path.Combine(bin, "Atualizador.exe.config")).Replace(de, para));
            atualizador = Process.Start(new ProcessStartInfo("mono", "Atualizador.exe") { WorkingDirectory = pasta, UseShellExecute = false });
            return atualizador;
        }

        public void Dispose()
        {
            // Kills an updater that is still running, such as one waiting on an error window, so
            // it does not outlive the test.
            if (!atualizador.HasExited)
                atualizador.Kill();
        }

        private bool Iniciou()
        {
            // Waits up to 300 × 100 ms, about 30 seconds, for the log that the launched
            // ValbeVo.exe leaves beside itself.
            for (int i = 0; i < 300 && !File.Exists(Path.Combine(pasta, "ValbeVo.log")); i++)
                Thread.Sleep(100);
            return File.Exists(Path.Combine(pasta, "ValbeVo.log"));
        }

        private static string Xdotool(string argumentos)
        {
            var xdotool = Process.Start(new ProcessStartInfo("xdotool", argumentos) { UseShellExecute = false, RedirectStandardOutput = true });
            string saida = xdotool.StandardOutput.ReadToEnd().Trim();
            xdotool.WaitForExit();
            return saida;
        }

        [Fact]
        public void Mesma_versao_inicia_o_ValbeVo_sem_baixar()
        {
            // With the same version, the updater must finish within 60 seconds, start ValbeVo and
            // download nothing, leaving no versionserver.txt.
            Assert.True(Atualizar("/nova/", "/atual/").WaitForExit(60000));
            Assert.True(Iniciou());
            Assert.False(File.Exists(Path.Combine(pasta, "versionserver.txt")));
        }

        [Fact]
        public void Versao_nova_baixa_os_arquivos_da_pasta_e_inicia_o_ValbeVo()
        {
            Directory.CreateDirectory(Path.Combine(pasta, "dados"));
            Atualizar("/nova/", "/nova/");
            Assert.True(Iniciou());
            Assert.Equal("1.1.0.0", File.ReadAllText(Path.Combine(pasta, "versionserver.txt")));
            Assert.True(File.Exists(Path.Combine(pasta, "LEIAME.txt")));
            Assert.True(File.Exists(Path.Combine(pasta, "dados", "tabela.txt")));
            Assert.False(File.Exists(Path.Combine(pasta, "..", "fora.txt")));
        }

        private void ConfirmarErro()
        {
            string janela = "";
            for (int i = 0; i < 300 && janela == ""; i++)
            {
                Thread.Sleep(100);
                janela = Xdotool("search --name \"SYNC NF-e - Erro\"");
            }
            Assert.NotEqual("", janela);
            // Sends Return to the error window to confirm it; the updater must then exit within 30
            // seconds.
            Xdotool("key --window " + janela + " Return");
            Assert.True(atualizador.WaitForExit(30000));
        }

        [Fact]
        public void Lista_sem_arquivos_inicia_o_ValbeVo()
        {
            Atualizar("/nova/", "/vazia/");
            Assert.True(Iniciou());
        }

        [Theory]
        [InlineData("/falha/")]
        [InlineData("/ausente/")]
        public void Falha_de_download_mostra_o_erro_e_nao_inicia_o_ValbeVo(string lista)
        {
            Directory.CreateDirectory(pasta);
            // Writes an update.txt in the run folder before starting; with this list, the test
            // expects the error window and no ValbeVo start.
            File.WriteAllText(Path.Combine(pasta, "update.txt"), "1.3.0.0\n1\nLEIAME.txt\n");
            Atualizar("/nova/", lista);
            ConfirmarErro();
            Assert.False(File.Exists(Path.Combine(pasta, "ValbeVo.log")));
        }

        [Fact]
        public void Sem_conexao_mostra_o_erro_e_termina()
        {
            // Moves the site address to port 1, where nothing answers; the closing quote limits
            // the match to the end of that config value.
            Atualizar("127.0.0.1:18082/\"", "127.0.0.1:1/\"");
            ConfirmarErro();
            Assert.False(File.Exists(Path.Combine(pasta, "update.txt")));
            Assert.False(File.Exists(Path.Combine(pasta, "ValbeVo.log")));
        }
    }
}
