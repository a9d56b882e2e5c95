/*
 * Starts the tray settings program at most once: a named mutex decides whether this is the first
 * instance, and a named event is created beside it. The ConfigSettings form's message loop then
 * runs until the form closes, after which both handles are released.
 */
using System;
using System.Threading;
using System.Windows.Forms;
namespace FCproExplorerExtension
{
    static class Program
    {
        public static Mutex mutex = null;
        public static EventWaitHandle running = null;

        [STAThread]
        static void Main()
        {
            bool single = false;

            try
            {
                // If creating the mutex throws, single stays false and the program exits as if
                // another instance held it.
                mutex = new Mutex(true, "FCproExplorerExtension", out single);
            }
            catch
            {
            }
            if (!single)
            {
                return;
            }

            try
            {
                // The event is created unsignalled and auto-reset; if it can't be created, the
                // program still runs with running left null.
                running = new EventWaitHandle(false, EventResetMode.AutoReset, "FCproExplorerExtensionRunning");
            }
            catch
            {
                running = null;
            }

            Application.EnableVisualStyles();
            // The WCF calls are made on this thread; with a UI synchronization context Mono's web
            // requests post their completion back to the blocked thread and never return.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            Application.SetCompatibleTextRenderingDefault(false);

            Application.Run(new ConfigSettings());

            try
            {
                if (running != null) running.Close();
            }
            catch
            {
            }
            if (mutex != null)
            {
                try
                {
                    mutex.Close();
                    mutex.Dispose();
                }
                catch
                {
                }
            }
        }
    }
}
