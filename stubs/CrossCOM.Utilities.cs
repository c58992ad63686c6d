// Stand-in for the outside shared library CrossCOM.Utilities, which no registry serves: only the
// logging level and provider interface that EventLoggerInstance implements.
using System;

namespace CrossCOM.Utilities
{
    public enum LogEventLevel
    {
        Verbose,
        Debug,
        Information,
        Warning,
        Error,
        Fatal,
        Silent
    }

    public interface ILoggingProvider
    {
        LogEventLevel LoggingLevel { get; set; }

        void LogMessage(Exception ex);

        void LogMessage(string message, LogEventLevel messageType);
    }
}
