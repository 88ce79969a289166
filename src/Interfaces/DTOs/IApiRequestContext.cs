namespace VALNEVIK.AccountRight.API.Core.Interfaces.DTOs
{
    using System;

    /// <summary>
    /// The context of one API request, handed in by the library's callers.
    /// </summary>
    public interface IApiRequestContext
    {
        Guid CorrelationId { get; }

        string DeveloperKey { get; }

        Guid CompanyFileId { get; }

        IConnectionContext ConnectionContext { get; }
    }
}
