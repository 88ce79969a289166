/*
 * Names sixteen items, ranging from log level and code area to request details such as HTTP
 * method, URI, headers, status code and IP address.
 */
namespace VALNEVIK.AccountRight.API.Core.Utilities.Extensions
{
    public enum LogItem
    {
        LogLevel,
        CodeArea,
        CorrelationId,
        DevKey,
        HttpMethod,
        Uri,
        Resource,
        Query,
        HttpHeaders,
        Msg,
        CFileId,
        ProductCode,
        ProductVersion,
        UntranslatedValidation,
        StatusCode,
        IPAddress
    }
}
