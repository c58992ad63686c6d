/*
 * Checks that EventLoggerInstance passes messages through the static EventLogger to the Trace
 * listeners and maps LogEventLevel to and from TraceLevel. Each test gets a fresh class instance,
 * whose constructor adds a capturing listener and whose Dispose removes it. Dispose also resets
 * the static level, because EventLogger.LoggingLevel is shared by every instance and every test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

using CrossCOM.Utilities;

using Xunit;

namespace Jalrobex.Tests
{
    public class EventLoggerInstanceTests : IDisposable
    {
        class Lines : TraceListener
        {
            public readonly List<string> Written = new List<string>();

            /// <summary>
            /// EventLogger writes each message with one WriteLine call, so only WriteLine needs
            /// recording.
            /// </summary>
            public override void Write(string message) { }

            public override void WriteLine(string message) => Written.Add(message);
        }

        readonly Lines listener = new Lines();
        readonly ILoggingProvider log = new EventLoggerInstance();

        public EventLoggerInstanceTests()
        {
            Trace.Listeners.Add(listener);
        }

        public void Dispose()
        {
            Trace.Listeners.Remove(listener);
            // Without this reset, the level set by one test would carry over into the next.
            EventLogger.LoggingLevel = TraceLevel.Off;
        }

        [Fact]
        public void MessagesThatPassTheLevelReachTheTraceListeners()
        {
            log.LoggingLevel = LogEventLevel.Warning;

            log.LogMessage("informed", LogEventLevel.Information);
            log.LogMessage("warned", LogEventLevel.Warning);
            // Fatal has no TraceLevel counterpart, so the test expects it to be written as Error.
            log.LogMessage("fatal", LogEventLevel.Fatal);
            // The exception is logged at Error as its ToString text, which begins with the type
            // name and message.
            log.LogMessage(new InvalidOperationException("boom"));

            Assert.Equal(LogEventLevel.Warning, log.LoggingLevel);
            Assert.Collection(listener.Written,
                line => Assert.EndsWith("[Warning] warned", line),
                line => Assert.EndsWith("[Error] fatal", line),
                line => Assert.Contains("[Error] System.InvalidOperationException: boom", line));
        }

        /// <summary>
        /// Debug reads back as Verbose and Fatal as Error, because TraceLevel has only Off, Error,
        /// Warning, Info and Verbose.
        /// </summary>
        [Theory]
        [InlineData(LogEventLevel.Verbose, LogEventLevel.Verbose)]
        [InlineData(LogEventLevel.Debug, LogEventLevel.Verbose)]
        [InlineData(LogEventLevel.Information, LogEventLevel.Information)]
        [InlineData(LogEventLevel.Error, LogEventLevel.Error)]
        [InlineData(LogEventLevel.Fatal, LogEventLevel.Error)]
        [InlineData(LogEventLevel.Silent, LogEventLevel.Silent)]
        public void LevelsMapBothWaysLosingDebugAndFatal(LogEventLevel set, LogEventLevel readBack)
        {
            log.LoggingLevel = set;

            Assert.Equal(readBack, log.LoggingLevel);
        }

        [Fact]
        public void SilentWritesNothing()
        {
            log.LoggingLevel = LogEventLevel.Silent;
            // At Silent not even Fatal gets through.
            log.LogMessage("fatal", LogEventLevel.Fatal);
            log.LoggingLevel = LogEventLevel.Verbose;
            // A message logged at Silent is never written, even when the level is Verbose.
            log.LogMessage("silent", LogEventLevel.Silent);
            log.LogMessage("debug", LogEventLevel.Debug);

            // Only the Debug message appears, and it is labelled Verbose.
            Assert.Collection(listener.Written, line => Assert.EndsWith("[Verbose] debug", line));
        }
    }
}
