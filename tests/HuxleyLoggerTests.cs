/*
 * Checks the text HuxleyLogger hands to NLog, captured by TestLogging's MemoryTarget as
 * level|message. With a request context, each message gets a LogLevel, CorrelationId and DevKey
 * prefix; without one, the content is written bare. LogError adds a numbered report for each
 * exception in the InnerException chain, and the request overloads take their context from the
 * message. Flush pushes out buffered entries, and StopwatchProfiling writes Enter and Exit lines
 * at Debug.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using NLog;
using NLog.Targets.Wrappers;
using VALNEVIK.AccountRight.API.Core.Utilities.Diagnostics;
using Xunit;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Tests
{
    public class HuxleyLoggerTests
    {
        readonly TestRequestContext _context = new TestRequestContext { CorrelationId = Guid.NewGuid(), DeveloperKey = "dev-key" };

        [Fact]
        public void WritesEachLevelWithContextPrefix()
        {
            var memory = TestLogging.Capture();
            var logger = TestLogging.CreateLogger(_context);
            var prefix = "CorrelationId=" + _context.CorrelationId + ";DevKey=dev-key;";

            logger.LogInformation("a");
            logger.LogWarning("b");
            logger.LogDebug("c");
            logger.LogTrace("d");

            // Each entry's NLog level matches the LogLevel named in its prefix, and the capture
            // rule takes all levels, so all four appear.
            Assert.Equal(new[]
            {
                "Info|LogLevel=Info;" + prefix + "a",
                "Warn|LogLevel=Warn;" + prefix + "b",
                "Debug|LogLevel=Debug;" + prefix + "c",
                "Trace|LogLevel=Trace;" + prefix + "d"
            }, memory.Logs);
        }

        [Fact]
        public void WritesBareContentWithoutContext()
        {
            var memory = TestLogging.Capture();

            var logger = TestLogging.CreateLogger();

            logger.LogInformation("plain");
            logger.LogError(LogLevel.Error, "failed", new Exception("boom"));

            Assert.Equal("Info|plain", memory.Logs[0]);
            // The exception report still follows the bare content.
            Assert.Matches(new Regex("^Error\\|failed;1 : System.Exception.*boom", RegexOptions.Singleline), memory.Logs[1]);
        }

        [Fact]
        public void LogErrorAddsNumberedReportOfEachException()
        {
            var memory = TestLogging.Capture();
            var exception = new InvalidOperationException("outer", new ArgumentException("inner"));

            // The NLog level is the one passed (Fatal), while the prefix still says
            // LogLevel=Error, so the two are set apart.
            TestLogging.CreateLogger(_context).LogError(LogLevel.Fatal, "failed", exception);

            var line = memory.Logs.Single();
            Assert.StartsWith("Fatal|LogLevel=Error;CorrelationId=" + _context.CorrelationId + ";DevKey=dev-key;failed;1 : System.InvalidOperationException", line);
            // The outer exception is numbered 1 and its InnerException 2, each with its type and
            // message.
            Assert.Matches(new Regex("1 : System.InvalidOperationException.*outer.*2 : System.ArgumentException.*inner", RegexOptions.Singleline), line);
        }

        [Fact]
        public void RequestLoggingUsesTheRequestsContext()
        {
            var memory = TestLogging.Capture();
            var logger = TestLogging.CreateLogger(_context);
            var withContext = new HttpRequestMessage();
            var requestContext = new TestRequestContext { CorrelationId = Guid.NewGuid(), DeveloperKey = "request-key" };
            withContext.SetApiRequestContext(requestContext);
            var withoutContext = new HttpRequestMessage();

            // The context set on the request supplies CorrelationId and DevKey in place of the
            // logger's own.
            logger.LogInformation(withContext, "a");
            logger.LogWarning(withoutContext, "b");
            logger.LogError(withoutContext, LogLevel.Error, "c", new Exception("boom"));

            Assert.Equal("Info|LogLevel=Info;CorrelationId=" + requestContext.CorrelationId + ";DevKey=request-key;a", memory.Logs[0]);
            // The logger's own context is not used for a request that holds none.
            Assert.Equal("Warn|LogLevel=Warn;CorrelationId=" + withoutContext.GetCorrelationId() + ";b", memory.Logs[1]);
            // Without a request context, the prefix still holds the request's correlation id, read
            // through GetCorrelationId, but no DevKey.
            Assert.StartsWith("Error|LogLevel=Error;CorrelationId=" + withoutContext.GetCorrelationId() + ";c;1 : System.Exception", memory.Logs[2]);
        }

        [Fact]
        public void FlushWritesOutBufferedEntries()
        {
            // The buffer holds up to 100 entries before writing, so a single warning stays
            // unwritten until Flush.
            var memory = TestLogging.Capture(target => new BufferingTargetWrapper(target, 100));
            var logger = TestLogging.CreateLogger();

            logger.LogWarning(new HttpRequestMessage(), "held");
            Assert.Empty(memory.Logs);

            logger.Flush();

            Assert.Single(memory.Logs);
        }

        [Fact]
        public void StopwatchProfilingWritesEnterAndExit()
        {
            var memory = TestLogging.Capture();

            // Entering writes the Enter line; disposing writes the Exit line with the elapsed time
            // in whole milliseconds.
            using (new StopwatchProfiling(TestLogging.CreateLogger(), "work"))
            {
            }

            Assert.Equal("Debug|Enter=work", memory.Logs[0]);
            Assert.Matches(@"^Debug\|Exit=work => \d+ms$", memory.Logs[1]);
        }
    }
}
