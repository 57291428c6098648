/*
 * Plugin entry point that configures Serilog to write to Sentry and the host log, initializes the
 * plugin context and view session, then starts Main with a shared stack of disposables. Dispose
 * tears all of this down in reverse. Errors during startup and teardown are logged through the
 * host's own log and never rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Awesome.Iiko.ViewSession;
using Plugin.Extensions;
using Plugin.SailPlay;
using Resto.Front.Api;
using Resto.Front.Api.Attributes;
using Sentry.Serilog;
using Serilog;
using PluginContext = Resto.Front.Api.PluginContext;

namespace Plugin
{
    [PluginLicenseModuleId(Consts.PluginLicenseModuleId)]
    public sealed class EntryPoint : IFrontPlugin
    {
        /// <summary>
        /// Handed to Main.Run. Dispose pops and disposes whatever the stack holds, disposing the
        /// last one pushed first.
        /// </summary>
        private readonly Stack<IDisposable> subscriptions;

        public EntryPoint()
        {
            subscriptions = new Stack<IDisposable>();
            try
            {
                // Runs first so that Log.Logger is configured before anything below writes to it.
                // If any call here throws, the remaining calls and the start message are skipped.
                InitializeComponents();
                ViewSession.Initialize();
                Main.Run(subscriptions, Consts.ProjectName, Consts.ReleaseType, Consts.ReleaseVersion);
                Log.Warning("Start project:{ProjectName}, version:{ReleaseVersion}, env:{ReleaseType}",
                    Consts.ProjectName, Consts.ReleaseVersion, Consts.ReleaseType);
            }
            catch (Exception e)
            {
                // Uses the host log directly because Serilog may not be configured yet if the
                // failure happened early.
                PluginContext.Log.Error(e.Message, e);
            }
        }

        private void InitializeComponents()
        {
            InitializeLogger();
            SailPlay.PluginContext.Initialize();
        }

        private static void InitializeLogger()
        {
            // No minimum level is set, so Serilog's default of Information applies and Debug or
            // Verbose events reach neither sink.
            Log.Logger = new LoggerConfiguration()
                .Enrich.WithProperty("ProjectName", Consts.ProjectName)
                .Enrich.WithProperty("SourceName", Consts.SourceName)
                .Enrich.WithProperty("ReleaseVersion", Consts.ReleaseVersion)
                .Enrich.WithProperty("ReleaseType", Consts.ReleaseType)
                .WriteTo
                .Sentry(item =>
                {
                    item.Dsn = Consts.SentryDsn;
                    item.SendDefaultPii = true;
                    item.StackTraceMode = Sentry.StackTraceMode.Enhanced;
                    item.MaxBreadcrumbs = 200;
                    item.Environment = Consts.ReleaseType;
                    item.Release = Consts.ReleaseVersion;
                    // Information and above become breadcrumbs, with up to 200 kept. Only Warning
                    // and above are sent to Sentry as events.
                    item.MinimumBreadcrumbLevel = Serilog.Events.LogEventLevel.Information;
                    item.MinimumEventLevel = Serilog.Events.LogEventLevel.Warning;
                    AddIikoTags(item);
                })
                .WriteTo.IikoSink()
                .CreateLogger();
        }

        private static void AddIikoTags(SentrySerilogOptions item)
        {
            var terminal = PluginContext.Operations.GetHostTerminal();
            // The null-conditionals store a null tag when the host returns no terminal, group or
            // restaurant, instead of throwing.
            item.DefaultTags.Add("TerminalId", terminal?.Id.ToString());
            item.DefaultTags.Add("TerminalName", terminal?.Name);
            var group = PluginContext.Operations.GetHostTerminalsGroup();
            item.DefaultTags.Add("TerminalsGroupId", group?.Id.ToString());
            item.DefaultTags.Add("TerminalsGroupName", group?.Name);
            var rest = PluginContext.Operations.GetHostRestaurant();
            item.DefaultTags.Add("RestaurantName", rest?.Name);
            // nameof is resolved at compile time, so the key is the property name even when rest
            // is null.
            item.DefaultTags.Add(nameof(rest.DepartmentCode), rest?.DepartmentCode);
            item.DefaultTags.Add(nameof(rest.CompanyName), rest?.CompanyName);
            item.DefaultTags.Add(nameof(rest.DepartmentId), rest?.DepartmentId.ToString());
        }

        public void Dispose()
        {
            try
            {
                // COM errors from an already released host object are swallowed silently, and
                // anything else is logged. Each teardown step has its own try so that one failure
                // never skips the later steps.
                Main.Stop();
            }
            catch (System.Runtime.InteropServices.InvalidComObjectException)
            {
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            while (subscriptions.Any())
            {
                try
                {
                    subscriptions.Pop().Dispose();
                }
                catch (System.Runtime.InteropServices.InvalidComObjectException)
                {
                    // ignoring exceptions on disposing extension
                }
                catch (Exception e)
                {
                    PluginContext.Log.Error(e.Message, e);
                }
            }

            try
            {
                ViewSession.Shutdown();
            }
            catch (Exception e)
            {
                PluginContext.Log.Error(e.Message, e);
            }

            // Flushed last so that events logged during teardown are still written. The final
            // message goes to the host log because Serilog is closed by then.
            Log.CloseAndFlush();
            PluginContext.Log.Info("Plugin stopped.");
        }
    }
}
