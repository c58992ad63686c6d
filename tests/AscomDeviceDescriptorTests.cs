/*
 * Checks AscomDeviceDescriptor: the device type is taken from the id, ToString gives the chooser
 * name, an id without a period is rejected, and equality and hashing depend on the device id
 * alone, compared case-sensitively.
 */
using System;

using Xunit;

namespace Jalrobex.Tests
{
    public class AscomDeviceDescriptorTests
    {
        [Fact]
        public void DeviceTypeIsTheLastSegmentAndToStringTheChooserName()
        {
            AscomDeviceDescriptor descriptor = new AscomDeviceDescriptor("ASCOM.Hub.Rotator", "Hub rotator");

            // "Rotator" is the segment after the last period of "ASCOM.Hub.Rotator".
            Assert.Equal("Rotator", descriptor.DeviceType);
            Assert.Equal("Hub rotator", descriptor.ToString());
        }

        [Fact]
        public void AnIdWithoutAPeriodThrows()
        {
            Assert.Throws<ArgumentException>(() => new AscomDeviceDescriptor("Focuser", "Focuser"));
        }

        [Fact]
        public void EqualityAndHashUseTheDeviceIdAlone()
        {
            AscomDeviceDescriptor first = new AscomDeviceDescriptor("ASCOM.Hub.Focuser", "One");
            AscomDeviceDescriptor second = new AscomDeviceDescriptor("ASCOM.Hub.Focuser", "Two");
            // Only the case of the first segment differs, so assertion 151 shows the id comparison
            // is case-sensitive.
            AscomDeviceDescriptor otherCase = new AscomDeviceDescriptor("ascom.Hub.Focuser", "One");

            Assert.True(first == second);
            Assert.Equal(first.GetHashCode(), second.GetHashCode());
            Assert.True(first != otherCase);
            // A string holding the same id is still not equal.
            Assert.False(first.Equals((object)"ASCOM.Hub.Focuser"));
            // The operators must accept null on either side without throwing.
            Assert.False(first == null);
            Assert.True((AscomDeviceDescriptor)null == null);
        }
    }
}
