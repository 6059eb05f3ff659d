using System;
using System.Windows.Forms;

namespace Projet
{
    static class Program
    {
        // ------------------------------------------------------
        //
        // Entry point
        //
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
