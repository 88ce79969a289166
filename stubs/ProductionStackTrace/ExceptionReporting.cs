// Stand-in for the ProductionStackTrace package, which no registry here serves: it holds only the
// one method that the library calls, written from its caller.
using System;
using System.Text;

namespace ProductionStackTrace
{
    /// <summary>
    /// Builds a text report of one exception.
    /// </summary>
    public static class ExceptionReporting
    {
        /// <summary>
        /// Reports the message and the stack trace of the given exception alone; its caller numbers
        /// each exception, prints its type and walks InnerException itself.
        /// </summary>
        /// <param name="ex">The exception to report.</param>
        /// <returns>The report text.</returns>
        public static string GetExceptionReport(Exception ex)
        {
            var report = new StringBuilder();
            report.AppendLine(ex.Message);
            report.Append(ex.StackTrace);
            return report.ToString();
        }
    }
}
