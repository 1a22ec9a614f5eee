namespace TelraTia.JsonUtilities
{
    /// <summary>
    /// Typed JSON for configuration and data classes, through Newtonsoft.Json (its attributes and
    /// converters apply).
    /// </summary>
    public static class JsonConvert
    {
        public static T Deserialize<T>(string json)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(json);
        }

        public static string Serialize(object value)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(value, Newtonsoft.Json.Formatting.Indented);
        }
    }
}
