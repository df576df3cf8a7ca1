// Does the host program's part: fills PluginContext, loads the plug-in and unloads it on Enter.
using System;
using Resto.Front.Api;

namespace Example
{
    internal sealed class Host : ILog, IOperationService
    {
        private readonly string[] args;

        private Host(string[] args)
        {
            this.args = args;
        }

        public void Info(string message) => Console.WriteLine("INFO  " + message);

        public void Warn(string message) => Console.WriteLine("WARN  " + message);

        public void Error(string message, Exception exception) => Console.WriteLine($"ERROR {message} {exception}");

        // Read when the plug-in asks, so a missing argument fails inside its start.
        public Terminal GetHostTerminal() => new(Guid.NewGuid(), args[0]);

        public Restaurant GetHostRestaurant() => new(args[1], args[2]);

        private static void Main(string[] args)
        {
            var host = new Host(args);
            PluginContext.Log = host;
            PluginContext.Operations = host;
            var plugin = new Plugin.EntryPoint();
            Console.ReadLine();
            plugin.Dispose();
        }
    }
}
