using System;
using System.Diagnostics;

namespace Jalrobex
{
    /// <summary>
    /// Static logger behind EventLoggerInstance. Each message whose level passes LoggingLevel is
    /// written as one line through System.Diagnostics.Trace.
    /// </summary>
    public static class EventLogger
    {
        public static TraceLevel LoggingLevel { get; set; } = TraceLevel.Off;

        public static void LogMessage(string message, TraceLevel level)
        {
            if (level != TraceLevel.Off && level <= LoggingLevel)
            {
                Trace.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}", DateTime.Now, level, message));
            }
        }

        public static void LogMessage(Exception ex)
        {
            LogMessage(ex.ToString(), TraceLevel.Error);
        }
    }
}
