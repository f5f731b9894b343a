/*
 * Checks the plug-in's entry point and host log sink against a HostLog that writes into a
 * StringWriter, so each test compares the host's captured lines. The constructor resets the static
 * PluginContext before every test, since xUnit creates a fresh instance per test, and tests then
 * replace Operations to vary the host. Assertions compare whole line arrays, so any extra log line
 * fails a test.
 */
using System;
using System.IO;
using Plugin.Extension;
using Resto.Front.Api;
using Serilog;
using Xunit;

// PluginContext is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Plugin.Tests
{
    public class PluginTests
    {
        private readonly StringWriter hostLog = new StringWriter();

        public PluginTests()
        {
            PluginContext.Log = new HostLog(hostLog);
            PluginContext.Operations = new HostOperations(new Terminal { Id = Guid.NewGuid(), Name = "Till 1" },
                new Restaurant { Name = "Corner Cafe", CompanyName = "Cafe Ltd", DepartmentCode = "D-01" });
        }

        /// <summary>
        /// Trimming drops the final newline so the split yields no empty last entry; an empty log
        /// gives one empty string, not an empty array.
        /// </summary>
        private string[] HostLines() => hostLog.ToString().TrimEnd().Split(Environment.NewLine);

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LoadReadsSettingsAndLogsStartedToHost(bool hostHasTerminal)
        {
            if (!hostHasTerminal)
            {
                // Keeps the restaurant but gives the host no terminal; the expected lines are the
                // same either way.
                PluginContext.Operations = new HostOperations(null, PluginContext.Operations.GetHostRestaurant());
            }
            using (new EntryPoint())
            {
                Assert.Equal(new[] { "Info Plugin started." }, HostLines());
            }
        }

        [Fact]
        public void UnloadLogsStoppedLast()
        {
            // Disposing at once must add the stopping and stopped lines after the started one, in
            // that order.
            new EntryPoint().Dispose();
            Assert.Equal(new[] { "Info Plugin started.", "Info Plugin stopping.", "Info Plugin stopped." }, HostLines());
        }

        [Fact]
        public void FailedLoadLogsErrorToHostAndRethrows()
        {
            PluginContext.Operations = null;
            var exception = Assert.Throws<NullReferenceException>(() => new EntryPoint());
            // HostLog's two-argument Error format is expected, with the exception's message also
            // used as the log message.
            Assert.Equal(new[] { $"Error {exception.Message} NullReferenceException: {exception.Message}" }, HostLines());
        }

        [Fact]
        public void HostLogSinkKeepsExceptionOnlyOnError()
        {
            using (var logger = new LoggerConfiguration().MinimumLevel.Debug().WriteTo.IikoSink().CreateLogger())
            {
                logger.Error(new InvalidOperationException("boom"), "failed {Code}", 7);
                logger.Error("failed");
                logger.Information("done");
                logger.Debug(new InvalidOperationException("lost"), "details");
            }
            // Traced from the calls: an Error with an exception keeps its type and message after
            // the rendered text "failed 7", Information becomes Info, and Debug becomes Warn with
            // its exception dropped.
            Assert.Equal(new[] { "Error failed 7 InvalidOperationException: boom", "Error failed", "Info done", "Warn details" },
                HostLines());
        }
    }
}
