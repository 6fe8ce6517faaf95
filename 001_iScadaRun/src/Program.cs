using System.Windows.Forms;

namespace iScadaRun
{
    static class Program
    {
        static void Main()
        {
            Application.Run(new mainForm());
        }
    }
}
