/*
 * Launches the helper servers on ports 18081 to 18083 with python3 from the folder found by
 * AcharRaiz, and kills them when the fixture is disposed. Each launch probes its port first, so
 * anything already listening is reused and left running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Starts the stand-ins of stubs/ on this machine's loopback for the tests (unless they already
    /// answer there): the payment API, the static update site and the analytics collector.
    /// </summary>
    public sealed class Servidores : IDisposable
    {
        public static readonly string Raiz = AcharRaiz(AppDomain.CurrentDomain.BaseDirectory);
        private readonly List<Process> processos = new List<Process>();

        public Servidores()
        {
            Iniciar(18081, "stubs/asaas_api.py 18081");
            Iniciar(18082, "-m http.server 18082 --bind 127.0.0.1 --directory stubs/site");
            Iniciar(18083, "stubs/collector.py 18083 " + Path.Combine(Path.GetTempPath(), "hits.log"));
        }

        private static string AcharRaiz(string pasta)
        {
            // Climbs parent folders until one holds stubs; trimming the slash makes /r/bin/ give
            // /r rather than /r/bin.
            return Directory.Exists(Path.Combine(pasta, "stubs")) ? pasta : AcharRaiz(Path.GetDirectoryName(pasta.TrimEnd('/')));
        }

        public static bool Responde(int porta)
        {
            try
            {
                using (new TcpClient("127.0.0.1", porta))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        private void Iniciar(int porta, string argumentos)
        {
            if (Responde(porta))
                return;
            processos.Add(Process.Start(new ProcessStartInfo("python3", argumentos) { WorkingDirectory = Raiz, UseShellExecute = false }));
            // Polls every 100 ms for at most 100 tries, about ten seconds, then continues even if
            // the port stays silent.
            for (int i = 0; i < 100 && !Responde(porta); i++)
                Thread.Sleep(100);
        }

        public void Dispose()
        {
            processos.ForEach(p => p.Kill());
        }
    }

    /// <summary>
    /// Tests in the stubs collection share one Servidores, built before their first test and
    /// disposed after their last.
    /// </summary>
    [CollectionDefinition("stubs")]
    public class ComServidores : ICollectionFixture<Servidores>
    {
    }
}
