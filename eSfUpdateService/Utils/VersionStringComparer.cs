using System;
using System.Collections.Generic;

namespace eSfManagerSigned.Utils
{
    /// <summary>
    /// Compara versões como "1.10.2" parte a parte, como números (1.10 é mais nova que 1.9); uma
    /// parte que falta vale 0. Devolve -1, 0 ou 1.
    /// </summary>
    public class VersionStringComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            string[] partesX = x.Split('.');
            string[] partesY = y.Split('.');
            for (int i = 0; i < Math.Max(partesX.Length, partesY.Length); i++)
            {
                int parteX = i < partesX.Length ? int.Parse(partesX[i]) : 0;
                int parteY = i < partesY.Length ? int.Parse(partesY[i]) : 0;
                if (parteX != parteY)
                    return parteX < parteY ? -1 : 1;
            }
            return 0;
        }
    }
}
