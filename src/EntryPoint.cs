/*
 * Acts as the plugin's entry point: the constructor sets up logging, the plugin context and the
 * view session, then starts the test plugin. Dispose tears these down in reverse order, stopping
 * the plugin before releasing what it registered. A stack of disposables is shared between the
 * two, filled through Test.Plugin.Run and emptied most-recent-first on shutdown. Failures at
 * either stage are written to the host log rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Awesome.Iiko.ViewSession;
using Plugin.Extension;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Resto.Front.Api.Attributes.JetBrains;
using Sentry.Serilog;
using Serilog;

namespace Plugin
{
    [PluginLicenseModuleId(21016318)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Registrations handed to Test.Plugin.Run; kept as a stack so Dispose releases them in
        /// reverse order of registration.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        [UsedImplicitly]
        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();

            try
            {
                // The logger is configured first so the later steps can log through Serilog; any
                // exception here skips every remaining step.
                InitializeComponents();
                ViewSession.Initialize();
                Test.Plugin.Run(subscriptions);
                // Logged at Warning because the Sentry sink's MinimumEventLevel is Warning, so the
                // start message is sent as an event rather than only a breadcrumb.
                Log.Warning(
                    "Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                    "%plugin_project_name%",
                    "0.1.80.3",
                    "dev");
            }
            catch (Exception ex)
            {
                // The constructor swallows startup failures, so the plugin is still created with
                // whatever parts succeeded.
                PluginContext.Log.Error(ex.Message, ex);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            Test.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", "%plugin_project_name%", false)
                .Enrich.WithProperty("SourceName", "plugin", false)
                .Enrich.WithProperty("ReleaseVersion", "0.1.80.3", false)
                .Enrich.WithProperty("ReleaseType", "dev", false)
                .WriteTo.Sentry(item =>
                {                    
                    item.Dsn = "<SENTRY_DSN>";
                    item.SendDefaultPii = true;
                    item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 300;
                    item.Environment = "dev";
                    item.Release = "0.1.80.3";
                    // Information and Debug-free split: Information entries become breadcrumbs, at
                    // most 300 kept, while only Warning and above are sent as events.
                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                    item.DefaultTags.Add("ProjectName", "%plugin_project_name%");
                    item.DefaultTags.Add("SourceName", "plugin");
                    item.DefaultTags.Add("ReleaseVersion", "0.1.80.3");
                    item.DefaultTags.Add("ReleaseType", "dev");
                    AddIikoTags(item);
                })
                .WriteTo.IikoSink(null)
                .CreateLogger();
        }

        private static void AddIikoTags(SentrySerilogOptions item)
        {
            // Reads the terminal and restaurant from PluginContext, so it needs the host API to be
            // available when the sink options are built.
            var hostTerminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", hostTerminal.Id.ToString());
            item.DefaultTags.Add("TerminalName", hostTerminal.Name);
            
            var hostRestaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", hostRestaurant.Name);
            item.DefaultTags.Add("DepartmentCode", hostRestaurant.DepartmentCode);
        }

        [UsedImplicitly]
        public void Dispose()
        {
            try
            {
                // Stopped before the subscriptions are disposed so nothing runs against released
                // registrations.
                Test.Plugin.Stop();
            }
            catch (InvalidComObjectException)
            {
                // Designed for this!
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            // Each Pop is wrapped separately so one failing disposable does not leave the rest
            // undisposed.
            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (InvalidComObjectException)
                {
                    // Designed for this!
                }
                catch (Exception ex)
                {
                    PluginContext.Log.Error(ex.Message, ex);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception ex)
            {
                PluginContext.Log.Error(ex.Message, ex);
            }

            // Flushed last so Serilog events raised during teardown are still delivered.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
