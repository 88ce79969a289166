using System;
using NLog;
using NLog.Config;
using NLog.Targets;
using VALNEVIK.AccountRight.API.Core.Interfaces.DTOs;
using VALNEVIK.AccountRight.API.Core.Utilities.Extensions;
using Xunit;

// The tests share NLog's global configuration, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VALNEVIK.AccountRight.API.Core.Utilities.Tests
{
    /// <summary>
    /// Sends NLog's output to a MemoryTarget, as a caller configures NLog, and makes the
    /// HuxleyLogger over an NLogWrapper that writes to it.
    /// </summary>
    static class TestLogging
    {
        public static MemoryTarget Capture(Func<Target, Target> wrap = null)
        {
            var memory = new MemoryTarget { Layout = "${level}|${message}" };
            var config = new LoggingConfiguration();
            config.AddRuleForAllLevels(wrap == null ? memory : wrap(memory));
            LogManager.Configuration = config;
            return memory;
        }

        public static HuxleyLogger CreateLogger(IApiRequestContext context = null)
        {
            var wrapper = (INLogWrapper)LogManager.GetLogger("Tests", typeof(NLogWrapper));
            return new HuxleyLogger(wrapper, context);
        }
    }

    /// <summary>
    /// The request context that the library's callers hand in.
    /// </summary>
    class TestRequestContext : IApiRequestContext, IConnectionContext
    {
        public Guid CorrelationId { get; set; }
        public string DeveloperKey { get; set; }
        public Guid CompanyFileId { get; set; }
        public IConnectionContext ConnectionContext { get; set; }
        public int ProductCode { get; set; }
        public string ProductVersion { get; set; }
    }
}
