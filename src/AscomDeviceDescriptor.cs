/*
 * Describes an ASCOM device by its id string and display name, and works out the device type from
 * the id when it is constructed. Equality and hashing use only DeviceId. Two descriptors with the
 * same id but different ChooserName are therefore equal, and collapse to one entry in sets or
 * dictionary keys.
 */
using System;

namespace Jalrobex
{
    public sealed class AscomDeviceDescriptor : IEquatable<AscomDeviceDescriptor>
    {
        public AscomDeviceDescriptor(string deviceId, string chooserName)
        {
            DeviceId    = deviceId;
            ChooserName = chooserName;
            // DeviceId must be assigned before this call, because the type is parsed from it. An
            // id with no period throws ArgumentException here.
            SetDeviceType();
        }

        public string DeviceId
        {
            get;
            private set;
        }

        public string ChooserName
        {
            get;
            private set;
        }

        public string DeviceType
        {
            get;
            private set;
        }

        private void SetDeviceType()
        {
            string[] nameSegments = DeviceId.Split('.');
            int      numSegments  = nameSegments.Length;

            if (numSegments < 2)
            {
                throw new ArgumentException("The DeviceId must contain a minimum of two segments separated by a period. A valid DeviceID would be: 'ASCOM.Name.Type'");
            }

            // The last segment wins, so "ASCOM.Name.Type" gives "Type" and "A.B.C.D" gives "D".
            DeviceType = nameSegments[numSegments - 1];
        }

        public override string ToString()
        {
            // List controls such as ComboBox show items through ToString, so they display
            // ChooserName rather than the id.
            return ChooserName;
        }

        #region Equality members, credit: ReSharper

        public bool Equals(AscomDeviceDescriptor other)
        {
            // This comparison goes through the overloaded operator, which calls static
            // object.Equals. That returns false for a single null argument without calling back
            // into this method.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // string.Equals compares ordinally, so ids that differ only in letter case are not
            // equal.
            return string.Equals(DeviceId, other.DeviceId);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((AscomDeviceDescriptor) obj);
        }

        public override int GetHashCode()
        {
            if (DeviceId == null)
            {
                return 0;
            }

            return DeviceId.GetHashCode();
        }

        public static bool operator ==(AscomDeviceDescriptor left, AscomDeviceDescriptor right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(AscomDeviceDescriptor left, AscomDeviceDescriptor right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
