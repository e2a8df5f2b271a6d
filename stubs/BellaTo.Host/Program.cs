// Stand-in for the Android head's entry point: start the app headless, then one command a line from the terminal or a pipe.
using System;
using Prism;
using Xamarin.Forms;

namespace BellaTo.Host
{
    public static class Program
    {
        public static int Main()
        {
            // The app is pointed at this machine: at the server named by BELLATO_SERVER, else at the stand-in started here.
            var server = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("BELLATO_SERVER")) ? BellaTo.Server.StubServer.Start() : null;
            if (server != null)
                Environment.SetEnvironmentVariable("BELLATO_SERVER", server.BaseUrl);
            using (var host = new Host())
            {
                // A person at a terminal sees the screen again when a dialog opens or closes on its own.
                if (!Console.IsInputRedirected)
                    host.Redrawn += Console.Write;
                host.Start(() => CreateApp(new PlatformInitializer(host.Loop)));
                Console.Write(host.Screen());
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                    Console.Write(host.Run(line));
            }
            server?.Stop();
            return 0;
        }

        /// <summary>The head's LoadApplication(new App(platform)).</summary>
        static Application CreateApp(IPlatformInitializer platform) => new BellaTo.Resident.App(platform);
    }
}
