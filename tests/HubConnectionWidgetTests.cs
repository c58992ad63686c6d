/*
 * Drives HubConnectionWidget only through its child controls, found by name on a shown form as a
 * user would meet them. The using blocks dispose the form returned by Ui.Host after each test. The
 * tests cover the event raised when the connection method changes, Refresh filling the IP list by
 * resolving the host names given to InitControl, and Connect and Disconnect raising requests.
 * These requests change nothing until the owner calls SetConnectedState.
 */
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using Xunit;

using static Jalrobex.HubConnectionWidget.ConnectionMethod;

namespace Jalrobex.Tests
{
    public class HubConnectionWidgetTests
    {
        [Fact]
        public void ChoosingAConnectionMethodRaisesItOncePerSwitch()
        {
            HubConnectionWidget hub = new HubConnectionWidget();
            using (Ui.Host(hub))
            {
                List<HubConnectionWidget.ConnectionMethod> raised = new List<HubConnectionWidget.ConnectionMethod>();
                // raised.Add fits the event's delegate, which passes the chosen method.
                hub.ConnectionMethodChanged += raised.Add;

                // Checking one radio button unchecks the previous one. The test expects exactly
                // one event per switch, not one for the uncheck too.
                Ui.Find<RadioButton>(hub, "SerialRB").Checked = true;
                Ui.Find<RadioButton>(hub, "EthernetRB").Checked = true;
                Ui.Find<RadioButton>(hub, "WiFi_RB").Checked = true;

                Assert.Equal(new List<HubConnectionWidget.ConnectionMethod> { SERIAL, ETHERNET, WIFI }, raised);
            }
        }

        [Fact]
        public void RefreshResolvesTheChosenHostNameAndPreselectsTheLastIP()
        {
            HubConnectionWidget hub = new HubConnectionWidget();
            using (Ui.Host(hub))
            {
                ComboBox ipBox = Ui.Find<ComboBox>(hub, "IPAddrCB");
                Button refresh = Ui.Find<Button>(hub, "RefreshDeviceListBTN");
                // The WiFi name fails before any lookup leaves the machine.
                hub.InitControl("localhost", null, "127.0.0.1");

                Ui.Find<RadioButton>(hub, "EthernetRB").Checked = true;
                // With Ethernet chosen, Refresh resolves the wired name "localhost". The last IP
                // given to InitControl is then preselected because it is in the list.
                refresh.PerformClick();
                Assert.Contains("127.0.0.1", ipBox.Items.Cast<string>());
                Assert.Equal("127.0.0.1", hub.SelectedIPAddress);

                Ui.Find<RadioButton>(hub, "WiFi_RB").Checked = true;
                refresh.PerformClick();
                // The WiFi name is null, so the list is empty and the selection reads "None
                // Found".
                Assert.Empty(ipBox.Items);
                Assert.Equal("None Found", hub.SelectedIPAddress);

                // Serial resolves the wired name too.
                Ui.Find<RadioButton>(hub, "SerialRB").Checked = true;
                refresh.PerformClick();
                Assert.Equal("127.0.0.1", hub.SelectedIPAddress);
            }
        }

        [Fact]
        public void ConnectAndDisconnectRaiseRequestsAndLockOrUnlockTheSetup()
        {
            HubConnectionWidget hub = new HubConnectionWidget();
            using (Ui.Host(hub))
            {
                List<string> requests = new List<string>();
                hub.ConnectRequested += (s, e) => requests.Add("connect");
                hub.DisconnectRequested += (s, e) => requests.Add("disconnect");
                Button connect = Ui.Find<Button>(hub, "ConnectBTN");
                Button disconnect = Ui.Find<Button>(hub, "DisconnectBTN");
                PictureBox light = Ui.Find<PictureBox>(hub, "PowerLight");
                Control[] setup = Ui.Find<GroupBox>(hub, "ConnectionSetupGB").Controls.Cast<Control>().ToArray();

                // Starting from the disconnected state makes the first Connect click valid.
                hub.SetConnectedState(false);
                // The COM port is read from the combo box text, so a typed name counts.
                Ui.Find<ComboBox>(hub, "ComPortNameCB").Text = "COM7";
                Assert.Equal("COM7", hub.SelectedCOMPort);
                // The click only raises ConnectRequested. The test then sets the state itself, as
                // the example program does.
                connect.PerformClick();
                hub.SetConnectedState(true);

                // A pixel of the power light image is red once connected and grey at 325 once
                // disconnected.
                Assert.Equal(Color.FromArgb(220, 0, 0), ((Bitmap)light.Image).GetPixel(0, 0));
                Assert.True(disconnect.Enabled);
                Assert.False(connect.Enabled);
                // Every control in the setup group is disabled while connected.
                Assert.All(setup, c => Assert.False(c.Enabled));

                disconnect.PerformClick();
                hub.SetConnectedState(false);

                Assert.Equal(Color.FromArgb(128, 128, 128), ((Bitmap)light.Image).GetPixel(0, 0));
                Assert.False(disconnect.Enabled);
                Assert.True(connect.Enabled);
                Assert.All(setup, c => Assert.True(c.Enabled));
                // Each button click raised exactly one request, in order.
                Assert.Equal(new[] { "connect", "disconnect" }, requests);
            }
        }
    }
}
