/*
 * Checks the plug-in's start, logging and stop from the host's side. The test instance records
 * each host log call as a line prefixed with its level, and each test compares those lines in
 * order. xUnit builds a fresh instance per test, so lines starts empty and terminalFails starts
 * false.
 */
using System;
using System.Collections.Generic;
using Plugin;
using Resto.Front.Api;
using Serilog;
using Xunit;

namespace Tests
{
    // One class: the host context and Serilog's logger are static.
    public sealed class EntryPointTests : ILog, IOperationService
    {
        private readonly List<string> lines = new();
        private bool terminalFails;

        public EntryPointTests()
        {
            // Points the static host context at this instance, so the plug-in built next logs into
            // this test's own lines.
            PluginContext.Log = this;
            PluginContext.Operations = this;
        }

        void ILog.Info(string message) => lines.Add("Info " + message);

        void ILog.Warn(string message) => lines.Add("Warn " + message);

        void ILog.Error(string message, Exception exception) => lines.Add($"Error {message} ({exception.Message})");

        Terminal IOperationService.GetHostTerminal() =>
            terminalFails ? throw new InvalidOperationException("No terminal") : new Terminal(Guid.NewGuid(), "Bar 1");

        Restaurant IOperationService.GetHostRestaurant() => new("Cafe Central", "D-17");

        [Fact]
        public void StartsLogsAndStops()
        {
            var plugin = new EntryPoint();
            // Logged while the plug-in runs; the expected Error line puts the exception's message
            // in parentheses after the rendered text.
            Log.Error(new InvalidOperationException("boom"), "Order failed");
            plugin.Dispose();
            // Logged after Dispose; the expected list has no line for it.
            Log.Error("After stop");

            Assert.Equal(new[]
            {
                "Info Plugin context is initialized.",
                "Info Plugin is running.",
                "Warn Start project:\"%plugin_project_name%\", version:\"0.1.80.3\", env:\"dev\"",
                "Error Order failed (boom)",
                "Info Plugin is stopping.",
                "Info Plugin stopped.",
            }, lines);
        }

        [Fact]
        public void StartFailureIsLoggedAndDisposeStillStops()
        {
            // Makes the terminal request throw. The expected lines are one Error whose message and
            // exception both read No terminal, then the stopped line, with no initialized or
            // running line between them.
            terminalFails = true;
            new EntryPoint().Dispose();

            Assert.Equal(new[] { "Error No terminal (No terminal)", "Info Plugin stopped." }, lines);
        }
    }
}
