/*
 * Declares a contract for types that accept an API request context through a setter and expose a
 * request log writer.
 */
namespace VALNEVIK.AccountRight.API.Core.Utilities
{
    using VALNEVIK.AccountRight.API.Core.Interfaces.DTOs;
    using VALNEVIK.AccountRight.API.Core.Utilities.Extensions;
    
    public interface IApiRequestContextSupport
    {
        void SetApiRequestContext(IApiRequestContext apiRequestContext);

        IApiRequestLogWriter RequestLogWriter { get; }
    }
}
