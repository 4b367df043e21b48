using System.IO;

namespace eSfManagerSigned.Utils
{
    public static class Helper
    {
        /// <summary>
        /// Pasta dos arquivos do serviço (a do seu executável), terminada com o separador.
        /// </summary>
        public static string ObterDiretorioArquivosBelritixSynonor()
        {
            return Path.GetDirectoryName(typeof(Helper).Assembly.Location) + Path.DirectorySeparatorChar;
        }
    }
}
