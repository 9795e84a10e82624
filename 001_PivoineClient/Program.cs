/*
 * Entry point: turns on visual styles, then runs the main form's message loop until it closes.
 */
using System;
using System.Windows.Forms;

namespace Quatevia.PIVOINE
{
    /// <summary>
    /// Point d'entrée de PIVOINE
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new frmPivoine());
        }
    }
}
