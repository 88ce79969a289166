/*
 * Checks three services. The registration module gives each Autofac component an NLog logger named
 * by its full type name. Cache<T> hands out one shared instance per T with sliding and absolute
 * expiry, and AuditContext passes each entry to its auditor strategy.
 */
using System;
using System.Collections.Generic;
using Autofac;
using NLog;
using VALNEVIK.AccountRight.API.Core.Utilities.Auditor;
using VALNEVIK.AccountRight.API.Core.Utilities.Cache;
using Xunit;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Tests
{
    /// <summary>
    /// The module fills in this Logger parameter; Logger itself is never registered.
    /// </summary>
    public class LoggedComponent
    {
        public LoggedComponent(Logger logger)
        {
            Logger = logger;
        }

        public Logger Logger { get; private set; }
    }

    public class ServiceTests
    {
        /// <summary>
        /// Keeps every entry it is given, so the test can see exactly what AuditContext passed on.
        /// </summary>
        class RecordingAuditor : IAuditor
        {
            public readonly List<IAuditEntry> Entries = new List<IAuditEntry>();

            public void Log(IAuditEntry entry)
            {
                Entries.Add(entry);
            }
        }

        [Fact]
        public void RegistrationModuleGivesEachComponentALoggerNamedByItsType()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule(new UtilitiesRegistrationModule());
            builder.RegisterType<LoggedComponent>();

            using (var container = builder.Build())
            {
                Assert.Equal(typeof(LoggedComponent).FullName, container.Resolve<LoggedComponent>().Logger.Name);
            }
        }

        [Fact]
        public void CacheSetsGetsAndRemovesOneCachePerType()
        {
            // GetInstance returns the same cache each time for the same T.
            var cache = Cache<string>.GetInstance();
            cache.Set("sliding", "a", TimeSpan.FromMinutes(1));
            cache.Set("absolute", "b", DateTimeOffset.Now.AddMinutes(1));
            // An absolute expiry already in the past makes Get return null at once.
            cache.Set("expired", "c", DateTimeOffset.Now.AddMilliseconds(-1));

            Assert.Same(cache, Cache<string>.GetInstance());
            Assert.Equal("a", cache.Get("sliding"));
            Assert.Equal("b", cache.Get("absolute"));
            Assert.Null(cache.Get("expired"));
            // Cache<object> is a separate instance, so keys set in the string cache are not seen
            // there.
            Assert.Null(Cache<object>.GetInstance().Get("sliding"));
            // Remove hands back the value it removed.
            Assert.Equal("a", cache.Remove("sliding"));
            Assert.Null(cache.Get("sliding"));
        }

        [Fact]
        public void AuditContextHandsEntriesToItsStrategy()
        {
            var auditor = new RecordingAuditor();
            var entry = new AuditEntry(Guid.NewGuid());

            new AuditContext(auditor).Log(entry);
            // NullAuditorStrategy takes the entry without touching the recorder, which still holds
            // one.
            new AuditContext(new NullAuditorStrategy()).Log(entry);

            Assert.Same(entry, Assert.Single(auditor.Entries));
            // A null entry throws before it reaches the auditor, so the count stays at one.
            Assert.Throws<ArgumentNullException>(() => new AuditContext(auditor).Log(null));
            Assert.Single(auditor.Entries);
        }
    }
}
