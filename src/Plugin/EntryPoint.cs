/*
 * Starts and stops the plugin inside the host front API. The constructor first builds the static
 * Serilog logger, then calls Main.Run with a shared stack of subscriptions. The logger writes to
 * an HTTP collector, to Sentry and to IikoSink, and tags events with the config token, terminal,
 * restaurant and release constants. Dispose calls Main.Stop, then pops and disposes every
 * subscription in reverse order of registration.
 */
using Plugin.BeInTouch;
using System;
using System.Linq;
using System.Collections.Generic;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Plugin.BeInTouch.App.Helpers.Config;
using Serilog;
using Plugin.Extension;
using Serilog.Sinks.Http;
using Sentry.Serilog;

namespace Plugin
{
    [PluginLicenseModuleId(21016318)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Main.Run receives this stack, and both cleanup paths pop it, so the last subscription
        /// registered is the first disposed.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions = new Stack<IDisposable>();

        public EntryPoint()
        {
            try
            {
                // This runs before Main.Run so that Log.Logger is already set up when Run starts.
                InitializeComponents();
                Main.Run(subscriptions);
            }
            catch (Exception exception)
            {
                PluginContext.Log.Error(exception.Message, exception);
                // The host never disposes a plugin that failed to load, so what Run registered is
                // released here.
                while (subscriptions.Any())
                {
                    subscriptions.Pop().Dispose();
                }
                // A bare throw rethrows the original exception with its stack, so construction
                // still fails after cleanup.
                throw;
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
        }

        private static void InitializeLogger()
        {
            const string releaseType = Consts.ReleaseType;
            const string projectName = Consts.ProjectName;
            const string sourceName = Consts.SourceName;
            const string releaseVersion = Consts.ReleaseVersion;
            const string httpSinkEndpoint = "https://log-collector.example";

            // The config is chosen by release type, and its Token is attached both as a property
            // on every event and as a Sentry tag.
            string token = BeInTouchConfigHelper.Load(releaseType).Token;
            // The null-conditional leaves TerminalId null when there is no host terminal, as
            // AddIikoTags leaves its terminal tags.
            string terminalId = PluginContext.Operations.GetHostTerminal()?.Id.ToString();

            const string dsnSentry = "https://PUBLIC_KEY@sentry.example/33";
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("Token", token)
                .Enrich.WithProperty("TerminalId", terminalId)
                .Enrich.WithProperty("ProjectName", projectName)
                .Enrich.WithProperty("SourceName", sourceName)
                .Enrich.WithProperty("ReleaseVersion", releaseVersion)
                .Enrich.WithProperty("ReleaseType", releaseType)
                .WriteTo.Http(httpSinkEndpoint, queueLimitBytes: null)
                .WriteTo.Sentry(item =>
                {
                    item.Dsn = dsnSentry;
                    item.SendDefaultPii = true;
                    item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    // Events at Information or above are kept as breadcrumbs, up to 100, and only
                    // Error or above are sent to Sentry. For example, a Warning is sent later as a
                    // breadcrumb on the next Error event.
                    item.MaxBreadcrumbs = 100;
                    item.Environment = releaseType;
                    item.Release = releaseVersion;
                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    item.MinimumEventLevel = Serilog.Events.LogEventLevel.Error;
                    item.DefaultTags.Add("Token", token);
                    item.DefaultTags.Add("ProjectName", projectName);
                    item.DefaultTags.Add("SourceName", sourceName);
                    item.DefaultTags.Add("ReleaseVersion", releaseVersion);
                    item.DefaultTags.Add("ReleaseType", releaseType);
                    AddIikoTags(item);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        /// <summary>
        /// Asks for the host terminal again on its own, so a missing terminal gives null TerminalId
        /// and TerminalName tags.
        /// </summary>
        private static void AddIikoTags(SentrySerilogOptions item)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            item.DefaultTags.Add("TerminalId", terminal?.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal?.Name);

            var restaurant = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", restaurant.Name);
            item.DefaultTags.Add("CompanyName", restaurant.CompanyName);
            item.DefaultTags.Add("DepartmentCode", restaurant.DepartmentCode);
        }

        /// <summary>
        /// A failure in Main.Stop or in any one Dispose is logged and does not stop the remaining
        /// subscriptions from being disposed.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Main.Stop();
            }
            catch (Exception exception)
            {
                PluginContext.Log.Error(exception.Message, exception);
            }

            while (subscriptions.Any())
            {
                IDisposable item = subscriptions.Pop();
                try
                {
                    item.Dispose();
                }
                catch (Exception exception)
                {
                    PluginContext.Log.Error(exception.Message, exception);
                }
            }

            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
