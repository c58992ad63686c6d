/*
 * Provides a connection panel for a hub: a choice of serial, wired Ethernet or WiFi, a list of
 * resolved IP addresses, and connect and disconnect buttons. It raises events rather than
 * connecting by itself. The host calls InitControl with both host names and the last-used address
 * before the address list is refreshed. It then listens for ConnectionMethodChanged,
 * ConnectRequested and DisconnectRequested, reads SelectedCOMPort or SelectedIPAddress, and
 * reports the outcome through SetConnectedState. The checked radio button decides which host name
 * a refresh resolves.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace Jalrobex
{
    public class HubConnectionWidget : UserControl
    {
        private string hostName_wifi  = string.Empty;
        private string hostName_wired = string.Empty;
        /// <summary>
        /// Compared as an exact string with each resolved address to choose which entry starts
        /// selected.
        /// </summary>
        private string last_ip_address = string.Empty;

        public HubConnectionWidget()
        {
            InitializeComponent();
        }

        public enum ConnectionMethod
        {
            SERIAL = 0,
            ETHERNET = 1,
            WIFI = 2
        }
        
        public delegate void COMPortChangedEventHandler(string new_port);
        public delegate void ConnMethodChangedEventHandler(ConnectionMethod new_method);
        public delegate void IPAddressChangedEventHandler(string new_ip_addr);

        public string SelectedCOMPort
        {
            get { return ComPortNameCB.Text; }
        }

        public string SelectedIPAddress
        {
            // Returns the combo box text, which is "None Found" after a failed lookup instead of
            // an address.
            get { return IPAddrCB.Text; }
        }

        public event       ConnMethodChangedEventHandler ConnectionMethodChanged;
        public event EventHandler ConnectRequested;
        public event EventHandler DisconnectRequested;

        public void InitControl(string wiredHostName, string wifiHostName, string lastIpAddress)
        {
            hostName_wifi     = wifiHostName;
            hostName_wired    = wiredHostName;
            last_ip_address = lastIpAddress;
        }

        private void EthernetRB_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires both on the button that loses its check and on the one that
            // gains it. This test raises the event only for the newly chosen method, once per
            // switch.
            if (((RadioButton) sender).Checked)
            {
                ConnectionMethodChanged?.Invoke(ConnectionMethod.ETHERNET);
            }
        }

        private void SerialRB_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton) sender).Checked)
            {
                ConnectionMethodChanged?.Invoke(ConnectionMethod.SERIAL);
            }
        }

        private void WiFi_RB_CheckedChanged(object sender, EventArgs e)
        {
            if (((RadioButton) sender).Checked)
            {
                ConnectionMethodChanged?.Invoke(ConnectionMethod.WIFI);
            }
        }

        private void ConnectBTN_Click(object sender, EventArgs e)
        {
            // The sender passed is this widget, not the button.
            ConnectRequested?.Invoke(this, EventArgs.Empty);
        }

        private void DisconnectBTN_Click(object sender, EventArgs e)
        {
            DisconnectRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Enables exactly one of the two buttons and sets every child of the setup group box
        /// together, so settings cannot change while connected. The unconnected branch also enables
        /// the labels and COM port box that the designer starts disabled.
        /// </summary>
        public void SetConnectedState(bool connected)
        {
            if (connected)
            {
                PowerLight.Image     = Properties.Resources.RedLight;
                DisconnectBTN.Enabled = true;
                ConnectBTN.Enabled        = false;
                foreach (Control ctrl in ConnectionSetupGB.Controls)
                {
                    ctrl.Enabled = false;
                }
            }
            else
            {
                PowerLight.Image  = Properties.Resources.GreyLight;
                DisconnectBTN.Enabled = false;
                ConnectBTN.Enabled    = true;
                foreach (Control ctrl in ConnectionSetupGB.Controls)
                {
                    ctrl.Enabled = true;
                }
            }
        }

        private void refreshIPAddrList()
        {
            try
            {
                Cursor = Cursors.WaitCursor;

                int selected_index = 0;
                // Only WiFi uses the WiFi host name; serial and wired Ethernet both resolve the
                // wired host name.
                string hostname_temp = (WiFi_RB.Checked) ? hostName_wifi : hostName_wired;
                IPAddrCB.Items.Clear();
                IPAddress[] ipAddresses = Dns.GetHostAddresses(hostname_temp);
                int count = 0;
                foreach (IPAddress addr in ipAddresses)
                {
                    string ip_string = addr.ToString();
                    IPAddrCB.Items.Add(ip_string);
                    // If several addresses match, the last match is selected. If none match, index
                    // 0, the first address, stays selected.
                    if (ip_string == last_ip_address)
                        selected_index = count;
                    count++;
                }
                // Tag holds "True" or "False" as text, recording whether the last lookup filled
                // the list.
                IPAddrCB.Tag = true.ToString();
                // When DNS returns zero addresses the list is empty, so setting index 0 throws
                // ArgumentOutOfRangeException. The catch then reports "None Found", just as it
                // does for a failed lookup.
                IPAddrCB.SelectedIndex = selected_index;
            }
            catch
            {
                IPAddrCB.Items.Clear();
                IPAddrCB.Text        = @"None Found";
                IPAddrCB.Tag = false.ToString();
            }
            finally
            {
                // Restores the normal cursor on both the success and the failure path.
                Cursor = Cursors.Default;
            }
        }

        private void RefreshDeviceListBTN_Click(object sender, EventArgs e)
        {
            refreshIPAddrList();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Button DisconnectBTN;
        private PictureBox PowerLight;
        private Button ConnectBTN;
        private GroupBox ConnectionSetupGB;
        private ComboBox IPAddrCB;
        private Button RefreshDeviceListBTN;
        private Panel panel1;
        private RadioButton WiFi_RB;
        private RadioButton EthernetRB;
        private RadioButton SerialRB;
        private Label label3;
        private ComboBox ComPortNameCB;
        private Label label4;
        private Label label1;

        private void InitializeComponent()
        {
            DisconnectBTN = new System.Windows.Forms.Button();
            ConnectBTN = new System.Windows.Forms.Button();
            ConnectionSetupGB = new System.Windows.Forms.GroupBox();
            IPAddrCB = new System.Windows.Forms.ComboBox();
            RefreshDeviceListBTN = new System.Windows.Forms.Button();
            panel1 = new System.Windows.Forms.Panel();
            WiFi_RB = new System.Windows.Forms.RadioButton();
            EthernetRB = new System.Windows.Forms.RadioButton();
            SerialRB = new System.Windows.Forms.RadioButton();
            label3 = new System.Windows.Forms.Label();
            ComPortNameCB = new System.Windows.Forms.ComboBox();
            label4 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            PowerLight = new System.Windows.Forms.PictureBox();
            ConnectionSetupGB.SuspendLayout();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(PowerLight)).BeginInit();
            SuspendLayout();
            // 
            // DisconnectBTN
            // 
            DisconnectBTN.Location = new System.Drawing.Point(135, 11);
            DisconnectBTN.Name = "DisconnectBTN";
            DisconnectBTN.Size = new System.Drawing.Size(75, 23);
            DisconnectBTN.TabIndex = 25;
            DisconnectBTN.Text = "Disconnect";
            DisconnectBTN.UseVisualStyleBackColor = true;
            DisconnectBTN.Click += DisconnectBTN_Click;
            // 
            // ConnectBTN
            // 
            ConnectBTN.Location = new System.Drawing.Point(47, 11);
            ConnectBTN.Name = "ConnectBTN";
            ConnectBTN.Size = new System.Drawing.Size(75, 23);
            ConnectBTN.TabIndex = 26;
            ConnectBTN.Text = "Connect";
            ConnectBTN.UseVisualStyleBackColor = true;
            ConnectBTN.Click += ConnectBTN_Click;
            // 
            // ConnectionSetupGB
            // 
            ConnectionSetupGB.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            ConnectionSetupGB.Controls.Add(IPAddrCB);
            ConnectionSetupGB.Controls.Add(RefreshDeviceListBTN);
            ConnectionSetupGB.Controls.Add(panel1);
            ConnectionSetupGB.Controls.Add(label3);
            ConnectionSetupGB.Controls.Add(ComPortNameCB);
            ConnectionSetupGB.Controls.Add(label4);
            ConnectionSetupGB.Location = new System.Drawing.Point(217, 4);
            ConnectionSetupGB.Name = "ConnectionSetupGB";
            ConnectionSetupGB.Size = new System.Drawing.Size(318, 112);
            ConnectionSetupGB.TabIndex = 24;
            ConnectionSetupGB.TabStop = false;
            ConnectionSetupGB.Text = "Connection Setup";
            // 
            // IPAddrCB
            // 
            IPAddrCB.FormattingEnabled = true;
            IPAddrCB.Location = new System.Drawing.Point(189, 44);
            IPAddrCB.Name = "IPAddrCB";
            IPAddrCB.Size = new System.Drawing.Size(114, 21);
            IPAddrCB.TabIndex = 15;
            // 
            // RefreshDeviceListBTN
            // 
            RefreshDeviceListBTN.Location = new System.Drawing.Point(189, 70);
            RefreshDeviceListBTN.Name = "RefreshDeviceListBTN";
            RefreshDeviceListBTN.Size = new System.Drawing.Size(114, 23);
            RefreshDeviceListBTN.TabIndex = 14;
            RefreshDeviceListBTN.Text = "Refresh IP\'s";
            RefreshDeviceListBTN.UseVisualStyleBackColor = true;
            RefreshDeviceListBTN.Click += RefreshDeviceListBTN_Click;
            // 
            // panel1
            // 
            panel1.Controls.Add(WiFi_RB);
            panel1.Controls.Add(EthernetRB);
            panel1.Controls.Add(SerialRB);
            panel1.Location = new System.Drawing.Point(13, 19);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(110, 69);
            panel1.TabIndex = 7;
            // 
            // WiFi_RB
            // 
            WiFi_RB.AutoSize = true;
            WiFi_RB.Location = new System.Drawing.Point(7, 48);
            WiFi_RB.Name = "WiFi_RB";
            WiFi_RB.Size = new System.Drawing.Size(46, 17);
            WiFi_RB.TabIndex = 0;
            WiFi_RB.TabStop = true;
            WiFi_RB.Text = "WiFi";
            WiFi_RB.UseVisualStyleBackColor = true;
            WiFi_RB.CheckedChanged += WiFi_RB_CheckedChanged;
            // 
            // EthernetRB
            // 
            EthernetRB.AutoSize = true;
            EthernetRB.Location = new System.Drawing.Point(7, 26);
            EthernetRB.Name = "EthernetRB";
            EthernetRB.Size = new System.Drawing.Size(96, 17);
            EthernetRB.TabIndex = 0;
            EthernetRB.TabStop = true;
            EthernetRB.Text = "Wired Ethernet";
            EthernetRB.UseVisualStyleBackColor = true;
            EthernetRB.CheckedChanged += EthernetRB_CheckedChanged;
            // 
            // SerialRB
            // 
            SerialRB.AutoSize = true;
            SerialRB.Location = new System.Drawing.Point(7, 4);
            SerialRB.Name = "SerialRB";
            SerialRB.Size = new System.Drawing.Size(51, 17);
            SerialRB.TabIndex = 0;
            SerialRB.TabStop = true;
            SerialRB.Text = "Serial";
            SerialRB.UseVisualStyleBackColor = true;
            SerialRB.CheckedChanged += SerialRB_CheckedChanged;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Enabled = false;
            label3.Location = new System.Drawing.Point(133, 22);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(53, 13);
            label3.TabIndex = 8;
            label3.Text = "Com Port:";
            // 
            // ComPortNameCB
            // 
            ComPortNameCB.Enabled = false;
            ComPortNameCB.FormattingEnabled = true;
            ComPortNameCB.Location = new System.Drawing.Point(189, 19);
            ComPortNameCB.Name = "ComPortNameCB";
            ComPortNameCB.Size = new System.Drawing.Size(114, 21);
            ComPortNameCB.TabIndex = 9;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Enabled = false;
            label4.Location = new System.Drawing.Point(125, 47);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(61, 13);
            label4.TabIndex = 10;
            label4.Text = "IP Address:";
            // 
            // label1
            // 
            label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            label1.Location = new System.Drawing.Point(3, 40);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(207, 76);
            label1.TabIndex = 23;
            label1.Text = "Note:  Remember that both devices are physically connected to one controller (hub). Changing the connection settings for one device will affect both.";
            // 
            // PowerLight
            // 
            PowerLight.Cursor = System.Windows.Forms.Cursors.Hand;
            PowerLight.ErrorImage = Properties.Resources.RedLight;
            PowerLight.Image = Properties.Resources.RedLight;
            PowerLight.InitialImage = Properties.Resources.RedLight;
            PowerLight.Location = new System.Drawing.Point(6, 9);
            PowerLight.MaximumSize = new System.Drawing.Size(25, 25);
            PowerLight.Name = "PowerLight";
            PowerLight.Size = new System.Drawing.Size(25, 25);
            PowerLight.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            PowerLight.TabIndex = 27;
            PowerLight.TabStop = false;
            // 
            // HubConnectionWidget
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(DisconnectBTN);
            Controls.Add(PowerLight);
            Controls.Add(ConnectBTN);
            Controls.Add(ConnectionSetupGB);
            Controls.Add(label1);
            Name = "HubConnectionWidget";
            Size = new System.Drawing.Size(535, 119);
            ConnectionSetupGB.ResumeLayout(false);
            ConnectionSetupGB.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(PowerLight)).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
