/*
 * Initialization only writes one informational line through Serilog's static logger.
 */
using Serilog;

namespace Test
{
    public static class PluginContext
    {
        public static void Initialize()
        {
            Log.Information("Plugin context is initialized.");
        }
    }
}
