namespace VALNEVIK.AccountRight.API.Core.Utilities.Auditor
{
    /// <summary>
    /// Discards every entry; use it where an IAuditor is required but nothing should be recorded.
    /// </summary>
    public class NullAuditorStrategy : IAuditor
    {
        // Interface need to have some implemetation
        public void Log(IAuditEntry entry) { }
    }
}
