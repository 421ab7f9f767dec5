// Stand-in for the SimpleJSON library: read-only nodes over System.Text.Json, which does the parsing.
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement element;

        internal JSONNode(JsonElement element) { this.element = element; }

        /// <summary>A missing key gives a node whose Value is empty.</summary>
        public JSONNode this[string key] => element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out JsonElement e) ? new JSONNode(e) : new JSONNode(default);

        public JSONNode this[int index] => new JSONNode(element[index]);

        public int Count => element.ValueKind == JsonValueKind.Array ? element.GetArrayLength() : 0;

        public string Value => element.ValueKind switch
        {
            JsonValueKind.String => element.GetString(),
            JsonValueKind.Undefined => "",
            _ => element.GetRawText()
        };

        public int AsInt => int.TryParse(Value, out int n) ? n : 0;
    }

    public static class JSON
    {
        public static JSONNode Parse(string text) => new JSONNode(JsonDocument.Parse(text).RootElement);
    }
}
