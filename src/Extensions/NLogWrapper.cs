using NLog;
using System;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Extensions
{
    /// <summary>
    /// NLog basic class is not providing any available Interface to be used for it, so we override in order to be sure we provide.
    /// Any future implementation to be inside this NLogWraper.
    /// More here : https://github.com/NLog/NLog/wiki/Log-methods
    /// </summary>
    public class NLogWrapper : Logger, INLogWrapper
    {
        /// <summary>
        /// These explicit implementations route INLogWrapper calls to the NLog Logger base methods,
        /// so callers depend on the interface rather than on NLog.
        /// </summary>
        void INLogWrapper.Info(string a)
        {
            Info(a);
        }

        void INLogWrapper.Warn(string a)
        {
            Warn(a);
        }

        void INLogWrapper.Error(string a)
        {
            Error(a);
        }

        void INLogWrapper.LogException(LogLevel a, string b, Exception e)
        {
            LogException(a, b, e);
        }

        void INLogWrapper.Trace(string a)
        {
            Trace(a);
        }

        void INLogWrapper.Debug(string a)
        {
            Debug(a);
        }

        void INLogWrapper.Fatal(string a)
        {
            Fatal(a);
        }

        public void Flush()
        {
            Factory.Flush();
        }
    }
}
