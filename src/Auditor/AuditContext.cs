using System;
using VALNEVIK.AccountRight.API.Core.Utilities.Extensions;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Auditor
{
    /// <summary>
    /// An audit context to encapsulate audit capabilities.
    /// </summary>
    public class AuditContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AuditContext"/> class.
        /// </summary>
        /// <param name="auditorStrategy">The auditor strategy.</param>
        public AuditContext(IAuditor auditorStrategy)
        {
            // The strategy is stored without a null check; pass NullAuditorStrategy rather than
            // null to switch auditing off.
            AuditorStrategy = auditorStrategy;
        }

        /// <summary>
        /// Auditor strategy.
        /// </summary>
        public IAuditor AuditorStrategy { get; private set; }

        /// <summary>
        /// Logs the specified entry using the specified auditorStrategy.
        /// </summary>
        /// <param name="entry">The entry.</param>
        public  void Log(IAuditEntry entry)
        {
            // A null entry is rejected here, before any strategy sees it.
            if (entry == null)
            {
                throw new ArgumentNullException("entry");
            }

            AuditorStrategy.Log(entry);
        }
    }
}
