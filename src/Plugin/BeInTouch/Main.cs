using System;
using System.Collections.Generic;
using Serilog;

namespace Plugin.BeInTouch
{
    public static class Main
    {
        public static void Run(Stack<IDisposable> subscriptions)
        {
            Log.Information("Plugin started.");
            // The logger is pushed first so that it is released last and unloading flushes its
            // sinks.
            subscriptions.Push((IDisposable)Log.Logger);
        }

        public static void Stop()
        {
            Log.Information("Plugin stopping.");
        }
    }
}
