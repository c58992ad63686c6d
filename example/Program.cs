/*
 * Builds a form that stacks a HubConnectionWidget, a RotatorGraphic and a Reverse check box, and
 * logs what they raise through an ILoggingProvider. The handlers act as the hub itself would. A
 * connect or disconnect request is answered at once by setting the widget's connected state. A
 * requested rotator angle is shown straight back on the dial. The lastAngle local is shared by the
 * rotator and check box handlers, so toggling Reverse can redraw the stick at the last requested
 * angle.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using CrossCOM.Utilities;

using Jalrobex;

namespace Example
{
    /// <summary>
    /// Hosts both controls on one form and logs what they raise to standard output.
    /// Arguments: wired host name, WiFi host name, last IP address.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Windows Forms controls and Application.Run expect a single-threaded apartment on the UI
        /// thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Log lines end up on the Trace listeners, so adding a console listener sends them to
            // standard output.
            Trace.Listeners.Add(new ConsoleTraceListener());
            // Verbose lets every message level in this program through.
            ILoggingProvider log = new EventLoggerInstance { LoggingLevel = LogEventLevel.Verbose };

            var hub = new HubConnectionWidget();
            // DisplayLine makes the dial draw its position stick.
            var rotator = new RotatorGraphic { DisplayLine = true, DisplayPosition = 0 };
            var reverse = new CheckBox { Text = "Reverse" };
            float lastAngle = 0;

            // Each missing argument falls back, so with no arguments both host names are
            // "localhost" and the last IP is empty.
            hub.InitControl(args.Length > 0 ? args[0] : "localhost", args.Length > 1 ? args[1] : "localhost", args.Length > 2 ? args[2] : string.Empty);
            // The widget starts disconnected, so Connect is enabled and the setup controls can be
            // changed.
            hub.SetConnectedState(false);

            hub.ConnectionMethodChanged += method => log.LogMessage("Connection method: " + method, LogEventLevel.Information);
            hub.ConnectRequested += (s, e) =>
            {
                log.LogMessage("Connect requested: COM port '" + hub.SelectedCOMPort + "', IP address '" + hub.SelectedIPAddress + "'", LogEventLevel.Information);
                hub.SetConnectedState(true);
            };
            hub.DisconnectRequested += (s, e) =>
            {
                log.LogMessage("Disconnect requested", LogEventLevel.Information);
                hub.SetConnectedState(false);
            };
            rotator.NewPositionRequested += (s, e) =>
            {
                // The requested angle arrives boxed in the sender, not in the event args.
                lastAngle = (float)s;
                log.LogMessage("New position requested: " + lastAngle, LogEventLevel.Information);
                // Echoing the angle moves the stick to where the user clicked.
                rotator.DisplayPosition = lastAngle;
            };
            reverse.CheckedChanged += (s, e) =>
            {
                rotator.DisplayReverse = reverse.Checked;
                // Setting the last angle again redraws the stick on the newly mirrored or
                // unmirrored dial.
                rotator.DisplayPosition = lastAngle;
            };

            var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true };
            layout.Controls.AddRange(new Control[] { hub, rotator, reverse });
            var form = new Form { Text = "Jalrobex example", AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink };
            form.Controls.Add(layout);
            Application.Run(form);
        }
    }
}
