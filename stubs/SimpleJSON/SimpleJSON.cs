// Stand-in for SimpleJSON: JSON.Parse and read-only JSONNode/JSONArray access, parsing handed on to System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>Parses JSON text (trailing commas and comments allowed) into a node tree.</summary>
        public static JSONNode Parse(string aJSON)
        {
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(aJSON, options))
            {
                return JSONNode.Wrap(doc.RootElement.Clone());
            }
        }
    }

    /// <summary>A JSON value. A key or index that isn't there gives a "missing" node, which reads as
    /// "" / 0 and can be indexed further, as SimpleJSON's lazy nodes do.</summary>
    public class JSONNode
    {
        private readonly JsonElement element;
        private readonly bool exists;

        internal JSONNode(JsonElement element, bool exists)
        {
            this.element = element;
            this.exists = exists;
        }

        internal static JSONNode Wrap(JsonElement e)
        {
            return e.ValueKind == JsonValueKind.Array ? new JSONArray(e, true) : new JSONNode(e, true);
        }

        private static JSONNode Missing() { return new JSONNode(default(JsonElement), false); }

        public JSONNode this[string aKey]
        {
            get
            {
                JsonElement child;
                if (exists && element.ValueKind == JsonValueKind.Object && aKey != null && element.TryGetProperty(aKey, out child))
                    return Wrap(child);
                return Missing();
            }
        }

        /// <summary>The item at an index of an array (or the n-th value of an object).</summary>
        public JSONNode this[int aIndex]
        {
            get
            {
                if (exists && aIndex >= 0)
                {
                    if (element.ValueKind == JsonValueKind.Array && aIndex < element.GetArrayLength())
                        return Wrap(element[aIndex]);
                    if (element.ValueKind == JsonValueKind.Object)
                    {
                        int i = 0;
                        foreach (JsonProperty p in element.EnumerateObject())
                            if (i++ == aIndex) return Wrap(p.Value);
                    }
                }
                return Missing();
            }
        }

        /// <summary>Items of an array, members of an object, else 0.</summary>
        public int Count
        {
            get
            {
                if (!exists) return 0;
                if (element.ValueKind == JsonValueKind.Array) return element.GetArrayLength();
                if (element.ValueKind == JsonValueKind.Object)
                {
                    int n = 0;
                    foreach (JsonProperty p in element.EnumerateObject()) n++;
                    return n;
                }
                return 0;
            }
        }

        /// <summary>A string's text, a number/true/false/null as written, "" for objects, arrays and missing nodes.</summary>
        public string Value
        {
            get
            {
                if (!exists) return "";
                switch (element.ValueKind)
                {
                    case JsonValueKind.String: return element.GetString();
                    case JsonValueKind.Number:
                    case JsonValueKind.True:
                    case JsonValueKind.False:
                    case JsonValueKind.Null: return element.GetRawText();
                    default: return "";
                }
            }
        }

        /// <summary>Value read as an int (a fractional number is truncated); 0 if it isn't a number.</summary>
        public int AsInt
        {
            get
            {
                string v = Value;
                int i;
                if (int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
                double d;
                if (double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return (int)d;
                return 0;
            }
        }

        /// <summary>Value read as a float; 0 if it isn't a number.</summary>
        public float AsFloat
        {
            get
            {
                float f;
                return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
            }
        }

        /// <summary>This node if it is an array; a new empty array for a missing node; else null.</summary>
        public JSONArray AsArray
        {
            get
            {
                if (!exists) return new JSONArray(default(JsonElement), false);
                return this as JSONArray;
            }
        }

        /// <summary>The node as JSON text ("" for a missing node).</summary>
        public override string ToString()
        {
            return exists ? element.GetRawText() : "";
        }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JsonElement element, bool exists) : base(element, exists) { }
    }
}
