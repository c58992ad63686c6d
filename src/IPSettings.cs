/*
 * Holds a device's IP configuration and converts it to and from JSON. The generic Serialize and
 * Deserialize helpers build Newtonsoft settings with a private converter, so each IPAddress value
 * is written as text rather than as an object. Each IPAddress property starts from the same parsed
 * literal until it is assigned.
 */
using System;
using System.Net;

using Newtonsoft.Json;

namespace Jalrobex
{
    public class IPSettings
    {
        // Properties
        public IPAddress IP { get; set; } = IPAddress.Parse("254.169.1.1");
        public IPAddress Mask { get; set; } = IPAddress.Parse("254.169.1.1");
        public IPAddress Gateway { get; set; } = IPAddress.Parse("254.169.1.1");
        public IPAddress DNS1 { get; set; } = IPAddress.Parse("254.169.1.1");
        public IPAddress DNS2 { get; set; } = IPAddress.Parse("254.169.1.1");
        public IPAddress StaticIP { get; set; } = IPAddress.Parse("254.169.1.1");
        public IPAddress StaticMask { get; set; } = IPAddress.Parse("254.169.1.1");
        public bool DHCP { get; set; } = true;
        public string NetBIOS { get; set; } = string.Empty;
        public string MAC { get; set; } = string.Empty;

        // Constructors
        public IPSettings() { }

        // Flags
        public bool Config { get; set; } = false;

        // Serializer / DeSerializer
        public static T Deserialize<T>(string toDeserialize)
        {
            // A new settings object is built on each call, and the converter lets IPAddress
            // members of any T be read back from strings.
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                Converters = { new IPAddressConverter() },
                Formatting = Formatting.Indented
            };

            return JsonConvert.DeserializeObject<T>(toDeserialize, settings);
        }

        public static string Serialize<T>(T toSerialize)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                Converters = { new IPAddressConverter() },
                Formatting = Formatting.Indented
            };

            return JsonConvert.SerializeObject(toSerialize, settings);
        }

        // Nested Class
        private class IPAddressConverter : JsonConverter
        {
            /// <summary>
            /// Matches only the exact IPAddress type, so every other member uses default
            /// serialization.
            /// </summary>
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(IPAddress);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteValue(value.ToString());
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Expects a JSON string; a JSON null gives Parse a null, and Parse then throws.
                return IPAddress.Parse((string)reader.Value);
            }
        }
    }
}
