using System;
using System.IO;
using System.Windows.Forms;
using ElveRo.PG5.DDC_Add_On.Forms;

namespace ElveRo.PG5.DDC_Add_On
{
    internal static class Program
    {
        /// <summary>
        /// Runs the add-on for one device folder of a project (the first argument, else the
        /// current folder): its steps start as soon as the window shows.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            string devicePath = args.Length > 0 ? Path.GetFullPath(args[0]) : Environment.CurrentDirectory;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Form1 form = new Form1(devicePath);
            form.Shown += (s, e) => form.RunSteps();
            Application.Run(form);
        }
    }
}
