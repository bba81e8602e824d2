// Stand-in for the CAD host: starts the add-in as the host would, then keeps its windows running.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;

using Bentley.MstnPlatformNET;

namespace Bentley
{
    internal static class Program
    {
        /// <summary>
        /// Loads MSVoiceCommands.dll from beside this program, runs its add-in, opens a design file
        /// and sends the key-ins given on the command line (none: MSVOICECOMMANDS OPEN). Ends when
        /// no window of the add-in is visible.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            Application application = new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };

            Assembly addInAssembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MSVoiceCommands.dll"));
            Type addInType = addInAssembly.GetTypes().Single(t => t.GetCustomAttribute<AddInAttribute>() != null);
            AddIn addIn = (AddIn)Activator.CreateInstance(addInType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { IntPtr.Zero }, null);

            Session.Instance.LoadKeyinTable(addInAssembly);
            addIn.Start(new string[0]);
            addIn.OpenDesignFile();

            foreach (string keyin in args.Length > 0 ? args : new[] { "MSVOICECOMMANDS OPEN" })
            {
                Session.Instance.Keyin(keyin);
            }

            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
            timer.Tick += (sender, e) =>
            {
                if (!application.Windows.Cast<Window>().Any(w => w.IsVisible)) { application.Shutdown(); }
            };
            timer.Start();
            return application.Run();
        }
    }
}
