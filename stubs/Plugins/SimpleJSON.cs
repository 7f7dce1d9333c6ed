// Stand-in for SimpleJSON: JSON text parsed into JSONClass, JSONArray and JSONData nodes, and written back by ToString.
using System.Collections.Generic;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        /// <summary>
        /// The member of that name; null on anything but an object, or when there is none.
        /// </summary>
        public virtual JSONNode this[string key]
        {
            get { return null; }
        }

        /// <summary>
        /// The text of a value; null for an object or an array.
        /// </summary>
        public virtual string Value
        {
            // Null in this stub; SimpleJSON's base node returns an empty string, so an object or
            // array read as a string gives "" there but null here.
            get { return null; }
        }

        public static implicit operator string(JSONNode node)
        {
            return ReferenceEquals(node, null) ? null : node.Value;
        }

        public static JSONNode Parse(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return FromElement(document.RootElement);
            }
        }

        static JSONNode FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass table = new JSONClass();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        table.members[property.Name] = FromElement(property.Value);
                    }
                    return table;
                case JsonValueKind.Array:
                    JSONArray list = new JSONArray();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        list.items.Add(FromElement(item));
                    }
                    return list;
                case JsonValueKind.String:
                    return new JSONData(element.GetString(), true);
                case JsonValueKind.Null:
                    return new JSONData(null, false);
                default:
                    return new JSONData(element.GetRawText(), false);
            }
        }

        internal static string Quote(string text)
        {
            return JsonSerializer.Serialize(text, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
        }
    }

    public class JSONClass : JSONNode
    {
        internal Dictionary<string, JSONNode> members = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get
            {
                JSONNode member;
                // A missing key gives null here; SimpleJSON gives a placeholder node that only
                // compares equal to null, so a chained lookup such as node["a"]["b"] throws here
                // but not there.
                return members.TryGetValue(key, out member) ? member : null;
            }
        }

        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (KeyValuePair<string, JSONNode> member in members)
            {
                parts.Add(Quote(member.Key) + ":" + member.Value.ToString());
            }
            return "{" + string.Join(",", parts.ToArray()) + "}";
        }
    }

    public class JSONArray : JSONNode
    {
        internal List<JSONNode> items = new List<JSONNode>();

        public override string ToString()
        {
            StringBuilder text = new StringBuilder("[");
            for (int i = 0; i < items.Count; i++)
            {
                text.Append(i > 0 ? "," : string.Empty).Append(items[i].ToString());
            }
            return text.Append("]").ToString();
        }
    }

    /// <summary>
    /// A string, number, true, false or null.
    /// </summary>
    public class JSONData : JSONNode
    {
        string _value;
        bool _isString;

        internal JSONData(string value, bool isString)
        {
            _value = value;
            _isString = isString;
        }

        public override string Value
        {
            get { return _value; }
        }

        public override string ToString()
        {
            return _isString ? Quote(_value) : (_value ?? "null");
        }
    }
}
