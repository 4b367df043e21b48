/*
 * Starts the updater form on a single-threaded apartment thread. Any exception escaping form
 * startup or the message loop is shown with its inner exception in an error box, and then the
 * application exits.
 */
using System;
using System.Windows.Forms;

namespace Atualizador
{
    static class Program
    {
        /// <summary>
        /// Ponto de entrada principal para o aplicativo.
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new frmAtualizar());
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Erro Fatal:\n{0}\n{1}", ex.Message, ex.InnerException), "SYNC NF-e - Erro", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }
        }
    }
}
