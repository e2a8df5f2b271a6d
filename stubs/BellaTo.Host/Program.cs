// Stand-in for the Android head's entry point: start the app headless, then one command a line from the terminal or a pipe.
using System;
using Xamarin.Forms;

namespace BellaTo.Host
{
    public static class Program
    {
        public static int Main()
        {
            using (var host = new Host())
            {
                host.Start(CreateApp);
                Console.Write(host.Screen());
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                    Console.Write(host.Run(line));
            }
            return 0;
        }

        /// <summary>The head's LoadApplication(new App(...)): BellaTo.Resident's App plugs in here once it builds.</summary>
        static Application CreateApp() => throw new InvalidOperationException("BellaTo.Resident does not build yet: no app to start");
    }
}
