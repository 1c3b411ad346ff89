// Stand-in for SimpleJSON: parse, build, serialize, save and load, with the members the scripts call.
// The JSON itself is handled by System.Text.Json.Nodes.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        // Throws on text that is not JSON.
        public static JSONNode Parse(string aJSON) => JSONNode.Wrap(JsonNode.Parse(aJSON));
    }

    public class JSONNode
    {
        // null for a JSON null and for a missing key: such a node == null.
        internal readonly JsonNode node;

        internal JSONNode(JsonNode node) { this.node = node; }

        internal static JSONNode Wrap(JsonNode node) => node is JsonObject o ? new JSONObject(o) : new JSONNode(node);

        public JSONNode this[string aKey]
        {
            get => Wrap(node is JsonObject o && o.TryGetPropertyValue(aKey, out var value) ? value : null);
            set => Add(aKey, value);
        }

        public void Add(string aKey, JSONNode aItem) => ((JsonObject)node)[aKey] = aItem?.node?.DeepClone();

        string Value => node is JsonValue v && v.TryGetValue(out string s) ? s : node?.ToJsonString();

        double AsDouble => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
        public int AsInt => (int)AsDouble;
        public float AsFloat => (float)AsDouble;
        public JSONObject AsObject => node is JsonObject o ? new JSONObject(o) : null;

        public override string ToString() => node?.ToJsonString() ?? "null";

        public void SaveToFile(string aFileName)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(aFileName)));
            File.WriteAllText(aFileName, ToString());
        }

        public static JSONNode LoadFromFile(string aFileName) => JSON.Parse(File.ReadAllText(aFileName));

        public static implicit operator JSONNode(string s) => new JSONNode(s == null ? null : JsonValue.Create(s));
        public static implicit operator string(JSONNode d) => ReferenceEquals(d, null) ? null : d.Value;
        public static implicit operator JSONNode(int n) => new JSONNode(JsonValue.Create(n));
        public static implicit operator int(JSONNode d) => ReferenceEquals(d, null) ? 0 : d.AsInt;

        static bool IsNull(JSONNode n) => ReferenceEquals(n, null) || n.node == null;

        public static bool operator ==(JSONNode a, object b) => b is JSONNode n ? ReferenceEquals(a, n) || IsNull(a) && IsNull(n) : b == null && IsNull(a);
        public static bool operator !=(JSONNode a, object b) => !(a == b);
        public override bool Equals(object obj) => this == obj;
        public override int GetHashCode() => base.GetHashCode();
    }

    public class JSONObject : JSONNode, IEnumerable<KeyValuePair<string, JSONNode>>
    {
        public JSONObject() : base(new JsonObject()) { }

        internal JSONObject(JsonObject node) : base(node) { }

        public IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator() =>
            ((JsonObject)node).Select(p => new KeyValuePair<string, JSONNode>(p.Key, Wrap(p.Value))).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
