/*
 * Wraps a System.Text.Json object tree with typed add and get calls for saving and loading data.
 * Instances come from an empty object, a file under the project root, or a TextAsset under
 * Resources. Views made by addObject, addArray, getObject, getArray and the Array's items write
 * into the same tree as their parent, while add with a serializer or an Array stores a deep copy.
 * Getters fall back to a default when a key is missing or holds the wrong kind of value.
 */
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using ni.utils.str;
using UnityEngine;

namespace ni.serialization
{
    public class JsonSerializer
    {
        /// <summary>
        /// Folder under Resources that the single-path createFromTextFile reads from.
        /// </summary>
        private static readonly Str commonFolder = Str.create("Common");

        private readonly JsonObject json;

        public JsonSerializer()
            : this(new JsonObject())
        {
        }

        private JsonSerializer(JsonObject json)
        {
            this.json = json;
        }

        public static JsonSerializer create(string filePath, bool flag)
        {
            // The project root is the parent folder of Application.dataPath; a missing file gives
            // null rather than an exception.
            string path = Path.Combine(Path.GetDirectoryName(Application.dataPath), filePath);
            return File.Exists(path) ? parse(File.ReadAllText(path)) : null;
        }

        public static JsonSerializer createFromTextFile(Str path, bool flag)
        {
            return createFromTextFile(commonFolder, path.String, flag);
        }

        public static JsonSerializer createFromTextFile(Str folder, string path, bool flag)
        {
            // With no folder the path is used as given; a missing asset comes back from
            // Resources.Load as null, which is passed on.
            var asset = Resources.Load<TextAsset>(folder == null ? path : folder.String + "/" + path);
            return asset == null ? null : parse(asset.text);
        }

        private static JsonSerializer parse(string text)
        {
            // Throws on malformed JSON or when the top level is not an object, such as an array.
            return new JsonSerializer(JsonNode.Parse(text).AsObject());
        }

        public string serialize()
        {
            return this.json.ToJsonString(new JsonSerializerOptions { WriteIndented = true });
        }

        public void add(string key, double value) => this.json[key] = value;

        public void add(string key, int value) => this.json[key] = value;

        public void add(string key, bool value) => this.json[key] = value;

        public void add(string key, string value) => this.json[key] = value;

        /// <summary>
        /// A null Str stores JSON null, which getString then reads as missing.
        /// </summary>
        public void add(string key, Str value) => this.json[key] = value?.String;

        /// <summary>
        /// A deep copy: later changes to value do not show here, and one value can be added under
        /// several keys.
        /// </summary>
        public void add(string key, JsonSerializer value) => this.json[key] = value.json.DeepClone();

        public void add(string key, Array value) => this.json[key] = value.items.DeepClone();

        /// <summary>
        /// The returned serializer writes straight into the child object already placed under key.
        /// </summary>
        public JsonSerializer addObject(string key)
        {
            var child = new JsonObject();
            this.json[key] = child;
            return new JsonSerializer(child);
        }

        public Array addArray(string key, object unused = null)
        {
            var items = new JsonArray();
            this.json[key] = items;
            return new Array(items);
        }

        public float getFloat(string key, float defaultValue) => (float)this.getNumber(key, defaultValue);

        /// <summary>
        /// Reads 0 when missing; a stored 1.237 gives 1.24.
        /// </summary>
        public float getFloatRounded2(string key) => (float)System.Math.Round(this.getNumber(key, 0.0), 2);

        /// <summary>
        /// The cast truncates toward zero: 2.9 reads as 2 and -2.9 as -2.
        /// </summary>
        public int getInt(string key, int defaultValue) => (int)this.getNumber(key, defaultValue);

        public bool getBool(string key, bool defaultValue = false)
        {
            var node = this.json[key];
            // Only JSON true or false count; a string "true" or the number 1 gives the default.
            return node != null && node.GetValueKind() is JsonValueKind.True or JsonValueKind.False ? node.GetValue<bool>() : defaultValue;
        }

        public string getString(string key, string defaultValue)
        {
            var node = this.json[key];
            // Non-string values come back as their text, so 5 reads as "5"; JSON null reads as
            // missing because the indexer returns null for it.
            return node == null ? defaultValue : node.ToString();
        }

        public Str getStr(string key) => Str.create(this.getString(key, null));

        public JsonSerializer getObject(string key)
        {
            // A missing or non-object value gives null, not an empty serializer.
            return this.json[key] is JsonObject child ? new JsonSerializer(child) : null;
        }

        public Array getArray(string key)
        {
            return this.json[key] is JsonArray items ? new Array(items) : null;
        }

        private double getNumber(string key, double defaultValue)
        {
            var node = this.json[key];
            // Only JSON numbers are read, parsed from their raw text in invariant culture; a
            // quoted "5" gives the default.
            return node != null && node.GetValueKind() == JsonValueKind.Number
                ? double.Parse(node.ToJsonString(), CultureInfo.InvariantCulture)
                : defaultValue;
        }

        public class Array
        {
            internal readonly JsonArray items;

            internal Array(JsonArray items)
            {
                this.items = items;
            }

            public int size() => this.items.Count;

            /// <summary>
            /// The item must be an object, or this throws, as it does for an index outside 0 to
            /// size() - 1.
            /// </summary>
            public JsonSerializer getItem(int index) => new JsonSerializer(this.items[index].AsObject());

            /// <summary>
            /// Appends an empty object and returns a view that fills it in place.
            /// </summary>
            public JsonSerializer addItem()
            {
                var item = new JsonObject();
                this.items.Add(item);
                return new JsonSerializer(item);
            }
        }
    }
}
