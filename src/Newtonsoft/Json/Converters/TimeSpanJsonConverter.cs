/*
 * JSON converter for TimeSpan values that writes them in their default string form and reads them
 * back by parsing that string.
 */
using System;

namespace Newtonsoft.Json.Converters
{
    public class TimeSpanJsonConverter : JsonConverter
    {
        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override bool CanConvert(Type objectType)
        {
            if (objectType == typeof(TimeSpan))
            {
                return true;
            }
            return false;
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Any token value is turned into a string first, so a JSON number is parsed as text;
            // the number 2 reads as two days.
            string readerString = reader.Value.ToString();
            TimeSpan result = default(TimeSpan);

            if(TimeSpan.TryParse(readerString, out result))
            {
                return result;
            }
            else
            {
                // Text that cannot be parsed gives TimeSpan.MinValue instead of throwing.
                return TimeSpan.MinValue;
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // ToString uses the constant format, so 1 day 2 hours 30 minutes is written as
            // 1.02:30:00, which TryParse reads back.
            string timeSpanString = value.ToString();
            writer.WriteValue(timeSpanString);
        }
    }
}
