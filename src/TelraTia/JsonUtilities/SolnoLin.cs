/*
 * Converts JSON text into plain .NET collections and back through Newtonsoft.Json. Decoding parses
 * the text into a JToken tree and rewrites it recursively with ToPlain. Encoding serializes with a
 * converter that writes whole doubles as integers, so decoded data can be edited as Hashtables and
 * written back out.
 */
using System;
using System.Collections;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TelraTia.JsonUtilities
{
    /// <summary>
    /// JSON text to and from plain collections: objects are Hashtables, arrays ArrayLists, numbers
    /// doubles. Decoding text that is not JSON gives null.
    /// </summary>
    public static class SolnoLin
    {
        public static object jsonDecode(string json)
        {
            // Null or empty text returns null without being parsed.
            if (string.IsNullOrEmpty(json))
                return null;

            try
            {
                return ToPlain(JToken.Parse(json));
            }
            catch (JsonReaderException)
            {
                // Only malformed-JSON reader errors are caught, and they give null just as empty
                // input does.
                return null;
            }
        }

        public static string jsonEncode(object value, bool humanReadable = false)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value, humanReadable ? Formatting.Indented : Formatting.None, new WholeNumberConverter());
        }

        // A whole number is written without a fraction ("3", not "3.0"), so decoded text encodes back as it was read.
        private class WholeNumberConverter : JsonConverter
        {
            public override bool CanRead { get { return false; } }
            /// <summary>
            /// The converter applies only to doubles, the one number type decoding produces.
            /// Because CanRead is false, reading is left to the default and ReadJson is not called.
            /// </summary>
            public override bool CanConvert(Type objectType) { return objectType == typeof(double); }
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) { throw new NotSupportedException(); }
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                double number = (double)value;
                // Below 1e15 in magnitude a whole double converts to long exactly: 3.0 is written
                // as 3, while 2.5 and 1e20 stay doubles.
                if (number == Math.Floor(number) && Math.Abs(number) < 1e15)
                    writer.WriteValue((long)number);
                else
                    writer.WriteValue(number);
            }
        }

        private static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    Hashtable table = new Hashtable();
                    foreach (JProperty property in ((JObject)token).Properties())
                        table[property.Name] = ToPlain(property.Value);
                    return table;
                case JTokenType.Array:
                    return new ArrayList(token.Select(ToPlain).ToList());
                case JTokenType.Integer:
                case JTokenType.Float:
                    // Integers and floats both become double, so "3" is read as 3.0.
                    return token.Value<double>();
                case JTokenType.Boolean:
                    return token.Value<bool>();
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    // Strings and every other token kind fall back to the token's ToString text.
                    return token.ToString();
            }
        }
    }
}
