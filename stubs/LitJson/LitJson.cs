// A small replacement of LitJson (JsonMapper, JsonData), handing the parsing on to System.Text.Json.
using System.Text.Json;

namespace LitJson
{
    public class JsonData
    {
        readonly JsonElement element;

        internal JsonData(JsonElement element) { this.element = element; }

        public JsonData this[string key] { get { return new JsonData(element.GetProperty(key)); } }
        public JsonData this[int index] { get { return new JsonData(element[index]); } }

        public bool ContainsKey(string key) { return element.TryGetProperty(key, out _); }

        /// <summary>
        /// Objects and arrays give their JSON text here; LitJson returns a fixed type name.
        /// </summary>
        public override string ToString()
        {
            return element.ValueKind == JsonValueKind.String ? element.GetString() : element.GetRawText();
        }
    }

    public static class JsonMapper
    {
        public static JsonData ToObject(string json) { return new JsonData(JsonDocument.Parse(json).RootElement.Clone()); }
    }
}
