/*
 * Starts and stops the Windows service object in process, calling its non-public OnStart and
 * OnStop through reflection. Before each start it writes the local version file that the service
 * compares with the server's. The tests then check the notice file and the timer.
 */
using System;
using System.Configuration;
using System.IO;
using System.Reflection;
using eSfManagerSigned.Utils;
using eSfUpdateService;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The service's start and stop through Principal, with the version XML of the stand-in site
    /// (versao-assistente 2.5.1.0) and the addresses of this project's App.config.
    /// </summary>
    [Collection("stubs")]
    public class ServicoTests
    {
        /// <summary>
        /// Folder under the assembly's directory where version.txt is written and Update.txt is
        /// checked.
        /// </summary>
        private static readonly string pasta = Helper.ObterDiretorioArquivosBelritixSynonor() + "UpdateBelritix";
        private static readonly string aviso = Path.Combine(pasta, "Update.txt");

        private static void Chamar(Principal servico, string metodo, params object[] argumentos)
        {
            typeof(Principal).GetMethod(metodo, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(servico, argumentos);
        }

        private static Principal Iniciar(string versaoLocal)
        {
            Directory.CreateDirectory(pasta);
            // Each start begins without a notice, so a leftover one cannot pass the check.
            File.Delete(aviso);
            File.WriteAllText(Path.Combine(pasta, "version.txt"), versaoLocal + Environment.NewLine);
            var servico = new Principal();
            // Under Mono, System.Web's HttpUtility puts a web configuration system in place of this
            // program's one; the service has its own process, the tests put theirs back.
            FieldInfo sistema = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object configuracao = sistema.GetValue(null);
            // OnStart takes the service arguments as one string array, wrapped so that Invoke does
            // not spread it.
            Chamar(servico, "OnStart", new object[] { new string[0] });
            sistema.SetValue(null, configuracao);
            return servico;
        }

        [Fact]
        public void Inicio_so_deixa_Update_txt_quando_o_servidor_tem_versao_nova()
        {
            Chamar(Iniciar("2.5.1"), "OnStop");
            Assert.False(File.Exists(aviso));
            Chamar(Iniciar("2.4.9"), "OnStop");
            Assert.Equal(DateTime.Today.ToString("dd/MM/yyyy") + "|2.5.1", File.ReadAllText(aviso).Trim());
        }

        [Fact]
        public void Timer_corre_do_inicio_a_parada_no_intervalo_do_config()
        {
            Assert.False(new Principal()._timer.Enabled);
            Principal servico = Iniciar("2.5.1");
            Assert.True(servico._timer.Enabled);
            // 3600000 ms is one hour, the interval the config sets.
            Assert.Equal(3600000, servico._timer.Interval);
            Chamar(servico, "OnStop");
            Assert.False(servico._timer.Enabled);
        }

        [Fact]
        public void Versoes_se_comparam_parte_a_parte_como_numeros()
        {
            var comparador = new VersionStringComparer();
            Assert.Equal(1, comparador.Compare("1.10", "1.9"));
            Assert.Equal(-1, comparador.Compare("2.4.9", "2.5"));
            // 2.5 and 2.5.0 are equal because the missing third part counts as 0.
            Assert.Equal(0, comparador.Compare("2.5", "2.5.0"));
        }
    }
}
