// Stand-in for the Unity engine (UnityEngine): JsonUtility.
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Reads JSON into the public fields of an object (lists, arrays and nested classes included),
    /// numbers as the fields are typed. JSON keys with no matching field are ignored.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions _options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, _options);
        }

        /// <summary>
        /// Sets the fields that the JSON names; the other fields keep their values.
        /// </summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                {
                    FieldInfo field = objectToOverwrite.GetType().GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
                    if (field != null) field.SetValue(objectToOverwrite, p.Value.Deserialize(field.FieldType, _options));
                }
            }
        }
    }
}
