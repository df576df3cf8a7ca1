/*
 * Reports start and stop through Serilog's static logger; Run gets the caller's subscription stack
 * and leaves it unchanged.
 */
using System;
using System.Collections.Generic;
using Serilog;

namespace Test
{
    public static class Plugin
    {
        // No features yet, so nothing to push.
        public static void Run(Stack<IDisposable> subscriptions)
        {
            Log.Information("Plugin is running.");
        }

        public static void Stop()
        {
            Log.Information("Plugin is stopping.");
        }
    }
}
