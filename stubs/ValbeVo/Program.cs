// Stand-in for ValbeVo.exe (not the real program): it only leaves a line in ValbeVo.log beside
// itself, as a sign that the updater started it.
using System;
using System.IO;

static class Program
{
    static void Main()
    {
        File.AppendAllText(Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "ValbeVo.log"), "iniciado " + DateTime.Now.ToString("s") + Environment.NewLine);
    }
}
