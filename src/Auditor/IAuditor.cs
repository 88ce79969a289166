namespace VALNEVIK.AccountRight.API.Core.Utilities.Auditor
{
    using System;

    /// <summary>
    /// Audit events recorded for company file logins.
    /// </summary>
    public enum AuditEvent
    {
        /// <summary>
        ///     An attempt by any external entity to login to a company file has failed.
        /// </summary>
        LoginToCompanyFileFailed,

        /// <summary>
        ///     An external entity has successfully logged in to a company file.
        /// </summary>
        LoginToCompanyFileSucceeded
    }

    /// <summary>
    /// Records one audit entry for each call.
    /// </summary>
    public interface IAuditor
    {
        void Log(IAuditEntry entry);
    }

    /// <summary>
    ///     An interface defining some properties that must exist on an audit entry.
    /// </summary>
    public interface IAuditEntry
    {
        /// <summary>
        /// PartitionKey and RowKey are both strings, so the store can look an entry up by the two
        /// together.
        /// </summary>
        string PartitionKey { get; set; }
        string RowKey { get; set;  }
        DateTime StartTime { get; set; }
        string Credential { get; set; }
        Guid? SessionId { get; set; }
        string MyDotUserId { get; set; }
        string Event { get; set; }
        string InstanceName { get; set; }
        string Description { get; set; }
    }
}
