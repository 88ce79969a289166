using System;
using System.Diagnostics;
using VALNEVIK.AccountRight.API.Core.Utilities.Extensions;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Diagnostics
{
    /// <summary>
    /// This is the simple way to get time spent between 2 points in milliseconds
    /// Sample usage : http://www.codeproject.com/Tips/134148/Simple-Stopwatch-class-in-C
    /// </summary>
    public class StopwatchProfiling : IDisposable
    {
        readonly IApiRequestLogWriter _logWriter;
        readonly string _message;
        readonly Stopwatch _stopwatch;

        /// <summary>
        /// Stopwatch timer profiler through Log Writer.
        /// </summary>
        /// <param name="logWriter">The log writer.</param>
        /// <param name="message">The message.</param>
        public StopwatchProfiling(IApiRequestLogWriter logWriter, string message)
        {
            _logWriter = logWriter;
            _message = message;
            // Enter is logged before the stopwatch starts, so logging time is not counted. Do
            // skips a null writer and swallows its exceptions.
            _logWriter.Do(x => x.LogDebug(String.Format("Enter={0}", _message)));
            _stopwatch = Stopwatch.StartNew();
        }

        /// <summary>
        /// Logs exit with time message.
        /// </summary>
        public void Dispose()
        {
            // The stopwatch is stopped before logging, so the exit message's own cost is excluded.
            _stopwatch.Stop();
            _logWriter.Do(x => x.LogDebug(String.Format("Exit={0} => {1}ms", _message, _stopwatch.ElapsedMilliseconds)));
        }
    }
}
