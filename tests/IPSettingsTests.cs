/*
 * Round-trips IPSettings through its static Serialize and Deserialize. It checks that addresses
 * are written as indented text and read back, and that bad or null address text throws.
 */
using System;
using System.Net;

using Xunit;

namespace Jalrobex.Tests
{
    public class IPSettingsTests
    {
        [Fact]
        public void SerializeWritesIndentedAddressTextThatDeserializeReadsBack()
        {
            IPSettings settings = new IPSettings { IP = IPAddress.Parse("127.0.0.5"), DNS2 = IPAddress.Parse("::1"), DHCP = false, NetBIOS = "HUB" };

            string json = IPSettings.Serialize(settings);
            IPSettings read = IPSettings.Deserialize<IPSettings>(json);

            // Line endings are normalized so the two-space indent check holds with either newline
            // style.
            Assert.Contains("\n  \"IP\": \"127.0.0.5\",", json.Replace("\r\n", "\n"));
            // The IPv6 loopback is written in its compressed text form.
            Assert.Contains("\"DNS2\": \"::1\"", json);
            Assert.Equal(settings.IP, read.IP);
            Assert.Equal(settings.DNS2, read.DNS2);
            // Mask is never set, so its default value must also survive the round trip.
            Assert.Equal(settings.Mask, read.Mask);
            Assert.False(read.DHCP);
            Assert.Equal("HUB", read.NetBIOS);
        }

        [Fact]
        public void MalformedOrMissingAddressTextThrows()
        {
            // An octet of 999 is out of range, and the test expects a FormatException.
            Assert.Throws<FormatException>(() => IPSettings.Deserialize<IPSettings>("{ \"IP\": \"127.0.0.999\" }"));
            // A null address value is expected to raise ArgumentNullException rather than produce
            // a null address.
            Assert.Throws<ArgumentNullException>(() => IPSettings.Deserialize<IPSettings>("{ \"Gateway\": null }"));
        }
    }
}
