/*
 * Wraps EventLogger's static, TraceLevel-based logging behind ILoggingProvider, translating
 * LogEventLevel to TraceLevel and back, so callers use one enum while the level itself stays on
 * EventLogger and is shared by every instance.
 */
using CrossCOM.Utilities;

using System;
using System.Diagnostics;

namespace Jalrobex
{
    public class EventLoggerInstance : ILoggingProvider
    {
        /// <summary>
        /// The round trip is lossy: setting Debug stores TraceLevel.Verbose, so reading returns
        /// Verbose, and Fatal likewise reads back as Error.
        /// </summary>
        public LogEventLevel LoggingLevel
        {
            get =>
                DiagnosticToSerilog(EventLogger.LoggingLevel);
            set =>
                EventLogger.LoggingLevel = SerilogToDiagnostic(value);
        }

        public void LogMessage(Exception ex)
        {
            EventLogger.LogMessage(ex);
        }

        public void LogMessage(string message, LogEventLevel messageType)
        {
            EventLogger.LogMessage(message, SerilogToDiagnostic(messageType));
        }

        LogEventLevel DiagnosticToSerilog(TraceLevel level)
        {
            switch (level)
            {
                case TraceLevel.Off:
                    return LogEventLevel.Silent;
                case TraceLevel.Error:
                    return LogEventLevel.Error;
                case TraceLevel.Warning:
                    return LogEventLevel.Warning;
                case TraceLevel.Info:
                    return LogEventLevel.Information;
                case TraceLevel.Verbose:
                    return LogEventLevel.Verbose;

                // Any TraceLevel outside the five named values reads back as Debug.
                default:
                    return LogEventLevel.Debug;
            }
        }

        TraceLevel SerilogToDiagnostic(LogEventLevel level)
        {
            switch (level)
            {
                // Verbose and Debug both become Verbose, since TraceLevel has only one finest
                // level.
                case LogEventLevel.Verbose:
                    return TraceLevel.Verbose;
                case LogEventLevel.Debug:
                    return TraceLevel.Verbose;
                case LogEventLevel.Information:
                    return TraceLevel.Info;
                case LogEventLevel.Warning:
                    return TraceLevel.Warning;
                case LogEventLevel.Error:
                    return TraceLevel.Error;
                case LogEventLevel.Fatal:
                    return TraceLevel.Error;
                case LogEventLevel.Silent:
                    return TraceLevel.Off;
                // Unrecognized levels turn logging off rather than picking a level.
                default:
                    return TraceLevel.Off;
            }
        }
    }
}
