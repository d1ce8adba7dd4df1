using System;
using System.Windows.Forms;

namespace Judoom
{
    internal static class Program
    {
        // App.exe [document...]
        [STAThread]
        private static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(CreateMainWindow(args));
        }

        // The settings are read before the window takes its place and state from them.
        internal static MainForm CreateMainWindow(string[] args)
        {
            AppSettings settings = new AppSettings();
            settings.ReadSettings();
            return new MainForm(settings, args);
        }
    }
}
