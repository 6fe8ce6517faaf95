/*
 * Starts the editor: runs mainForm's message loop on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace iScadaEdit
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
