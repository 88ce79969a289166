using System;
using Autofac;
using VALNEVIK.AccountRight.API.Core.Utilities.Extensions;
using NLog;

namespace VALNEVIK.AccountRight.API.Core.Utilities
{
    /// <summary>
    /// NLog logger registration module
    /// </summary>
    public class NLogModule : LogModule<Logger>
    {
        /// <summary>
        /// Creats the logger for type
        /// </summary>
        /// <param name="type">Type</param>
        /// <returns></returns>
        protected override Logger CreateLoggerFor(Type type)
        {
            // The logger is named by the type's full name, so NLog rules can target a namespace or
            // a single class.
            return LogManager.GetLogger(type.FullName);
        }
    }
}
