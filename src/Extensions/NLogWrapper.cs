using NLog;
using System;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Extensions
{
    /// <summary>
    /// NLog basic class is not providing any available Interface to be used for it, so we override in order to be sure we provide.
    /// Any future implementation to be inside this NLogWrapper.
    /// More here : https://github.com/NLog/NLog/wiki/Log-methods
    /// </summary>
    public class NLogWrapper : Logger, INLogWrapper
    {
        /// <summary>
        /// These explicit implementations route INLogWrapper calls to the NLog Logger base methods,
        /// so callers depend on the interface rather than on NLog.
        /// </summary>
        void INLogWrapper.Info(string message)
        {
            Info(message);
        }

        void INLogWrapper.Warn(string message)
        {
            Warn(message);
        }

        void INLogWrapper.Error(string message)
        {
            Error(message);
        }

        void INLogWrapper.LogException(LogLevel level, string message, Exception ex)
        {
            LogException(level, message, ex);
        }

        void INLogWrapper.Trace(string message)
        {
            Trace(message);
        }

        void INLogWrapper.Debug(string message)
        {
            Debug(message);
        }

        void INLogWrapper.Fatal(string message)
        {
            Fatal(message);
        }

        public void Flush()
        {
            Factory.Flush();
        }
    }
}
