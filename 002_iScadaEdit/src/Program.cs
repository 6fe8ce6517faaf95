using System.Windows.Forms;

namespace iScadaEdit
{
    static class Program
    {
        static void Main()
        {
            Application.Run(new mainForm());
        }
    }
}
