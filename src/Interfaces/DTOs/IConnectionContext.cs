namespace VALNEVIK.AccountRight.API.Core.Interfaces.DTOs
{
    /// <summary>
    /// The product that a request is connected to.
    /// </summary>
    public interface IConnectionContext
    {
        int ProductCode { get; }

        string ProductVersion { get; }
    }
}
