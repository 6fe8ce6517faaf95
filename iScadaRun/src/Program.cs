/*
 * Runs the Windows Forms message loop with a new mainForm as its main window.
 */
using System;
using System.Windows.Forms;

namespace iScadaRun
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new mainForm());
        }
    }
}
