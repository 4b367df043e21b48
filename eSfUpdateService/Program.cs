using System.ServiceProcess;

namespace eSfUpdateService
{
    static class Program
    {
        /// <summary>
        /// Ponto de entrada principal: executa o serviço.
        /// </summary>
        static void Main()
        {
            ServiceBase.Run(new Principal());
        }
    }
}
