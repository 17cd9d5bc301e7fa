// Stands in for SimpleJSON (JSON reader library): a small working replacement that parses with System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            using (JsonDocument document = JsonDocument.Parse(aJSON))
            {
                return JSONNode.From(document.RootElement);
            }
        }
    }

    public abstract class JSONNode
    {
        // The node's JSON text, as ToString() gives it.
        protected string text = "null";

        // A missing key or index gives a node that equals null and reads as 0 / false / "".
        public virtual JSONNode this[string aKey] { get { return new JSONNull(); } }
        public virtual JSONNode this[int aIndex] { get { return new JSONNull(); } }
        public virtual string Value { get { return ""; } }
        public virtual int Count { get { return 0; } }
        public virtual KeyEnumerator Keys { get { return new KeyEnumerator(new string[0]); } }

        public virtual IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            yield break;
        }

        public double AsDouble
        {
            get
            {
                double result;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : 0;
            }
        }

        public int AsInt { get { return (int)AsDouble; } }
        public float AsFloat { get { return (float)AsDouble; } }

        // True for JSON true and for the string "true" in any case.
        public bool AsBool
        {
            get
            {
                bool result;
                // Here a value that isn't true or false, such as "1", reads as false, while
                // SimpleJSON's AsBool gives true for any other non-empty value.
                return bool.TryParse(Value, out result) && result;
            }
        }

        public JSONObject AsObject { get { return this as JSONObject; } }
        public JSONArray AsArray { get { return this as JSONArray; } }

        public override string ToString()
        {
            return text;
        }

        internal static JSONNode From(JsonElement element)
        {
            JSONNode node;
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONObject jsonObject = new JSONObject();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        jsonObject.children[property.Name] = From(property.Value);
                    }
                    node = jsonObject;
                    break;
                case JsonValueKind.Array:
                    JSONArray jsonArray = new JSONArray();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        jsonArray.children.Add(From(item));
                    }
                    node = jsonArray;
                    break;
                case JsonValueKind.String:
                    node = new JSONString(element.GetString());
                    break;
                case JsonValueKind.Number:
                case JsonValueKind.True:
                case JsonValueKind.False:
                    node = new JSONValue(element.GetRawText());
                    break;
                default:
                    node = new JSONNull();
                    break;
            }
            // This keeps the input's own text, spaces included, where SimpleJSON's ToString writes
            // the node out again in compact form.
            node.text = element.GetRawText();
            return node;
        }

        public static implicit operator JSONNode(string s) { return s == null ? (JSONNode)new JSONNull() : new JSONString(s); }

        /// <summary>
        /// Here a missing key or JSON null converts to "", while SimpleJSON's conversion gives null
        /// for these, because its null check uses the overloaded ==.
        /// </summary>
        public static implicit operator string(JSONNode d) { return d is null ? null : d.Value; }
        public static implicit operator int(JSONNode d) { return d is null ? 0 : d.AsInt; }

        // A missing node or JSON null equals null; against a string the node's text value is compared.
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            bool aIsNull = a is null || a is JSONNull;
            bool bIsNull = b is null || b is JSONNull;
            if (aIsNull || bIsNull)
            {
                return aIsNull && bIsNull;
            }
            if (b is string)
            {
                // Here any node, numbers, bools and objects included, equals a string that matches
                // its Value, while in SimpleJSON only a string node is compared with a string this
                // way.
                return a.Value == (string)b;
            }
            return false;
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public class KeyEnumerator
        {
            private IEnumerator<string> keys;

            public KeyEnumerator(IEnumerable<string> keys)
            {
                this.keys = keys.GetEnumerator();
            }

            public bool MoveNext()
            {
                return keys.MoveNext();
            }

            public string Current { get { return keys.Current; } }
        }
    }

    public class JSONObject : JSONNode
    {
        internal Dictionary<string, JSONNode> children = new Dictionary<string, JSONNode>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode node;
                return children.TryGetValue(aKey, out node) ? node : new JSONNull();
            }
        }

        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < children.Count ? children.Values.ElementAt(aIndex) : new JSONNull(); }
        }

        public override int Count { get { return children.Count; } }
        public override KeyEnumerator Keys { get { return new KeyEnumerator(children.Keys); } }

        public override IEnumerator<KeyValuePair<string, JSONNode>> GetEnumerator()
        {
            return children.GetEnumerator();
        }
    }

    public class JSONArray : JSONNode
    {
        internal List<JSONNode> children = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get { return aIndex >= 0 && aIndex < children.Count ? children[aIndex] : new JSONNull(); }
        }

        /// <summary>
        /// Without a GetEnumerator override, a foreach over an array here yields nothing, while
        /// SimpleJSON's array yields each element.
        /// </summary>
        public override int Count { get { return children.Count; } }
    }

    public class JSONString : JSONNode
    {
        private string value;

        public JSONString(string value)
        {
            this.value = value;
            text = JsonSerializer.Serialize(value);
        }

        public override string Value { get { return value; } }
    }

    // A JSON number or true/false: its value reads as its JSON text ("5", "2.5", "true").
    internal class JSONValue : JSONNode
    {
        public JSONValue(string raw)
        {
            text = raw;
        }

        public override string Value { get { return text; } }
    }

    public class JSONNull : JSONNode
    {
    }
}
