using System;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Auditor
{
    /// <summary>
    /// Represents an Audit Entry.
    /// </summary>
    public class AuditEntry : IAuditEntry
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AuditEntry"/> class.
        /// </summary>
        /// <param name="companyFileId">The company file id.</param>
        public AuditEntry(Guid companyFileId)
        {
            // Entries are grouped by company file id, which is written as a hyphenated GUID
            // string.
            PartitionKey = companyFileId.ToString();
            // Each instance gets a fresh GUID, so two entries for the same file never share a row
            // key.
            RowKey = Guid.NewGuid().ToString();
            // This is local machine time, not UTC. It is set once at construction and callers may
            // overwrite it.
            StartTime = DateTime.Now;
        }

        /// <summary>
        /// Start time of event
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// The partition key.
        /// </summary>
        public string PartitionKey { get; set; }

        /// <summary>
        /// The row key.
        /// </summary>
        public string RowKey { get; set; }

        /// <summary>
        /// Gets or Sets a sessionId.
        /// The same sessionId for logon and logoff requests.
        /// </summary>
        public Guid? SessionId { get; set; }

        /// <summary>
        /// Gets or sets a Credential.
        /// The username and password for a logon request, or an access token for other cases.
        /// </summary>
        public string Credential { get; set; }

        /// <summary>
        /// Gets or sets the MyDotUserId.
        /// </summary>
        public string MyDotUserId { get; set; }

        /// <summary>
        /// Gets or sets the event.
        /// The type of operation to audit.
        /// </summary>
        public string Event { get; set; }

        /// <summary>
        /// Gets or sets the instanceName.
        /// The name of the current machine.
        /// </summary>
        public string InstanceName { get; set; }

        /// <summary>
        /// Non-structured information helpful to handle the event.
        /// </summary>
        public string Description { get; set; }
    }        
    
}
