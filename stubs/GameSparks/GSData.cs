// Stand-in for GameSparks' GSData (a JSON object read by key; nested objects and lists read as GSData).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace GameSparks.Core
{
    public class GSData
    {
        private readonly Dictionary<string, object> data;

        public GSData()
        {
            data = new Dictionary<string, object>();
        }

        /// <summary>Wraps a copy of the given fields (values: strings, numbers, bools, GSData, dictionaries, lists).</summary>
        public GSData(IDictionary<string, object> data)
        {
            this.data = new Dictionary<string, object>(data);
        }

        public IDictionary<string, object> BaseData
        {
            get { return data; }
        }

        public string JSON
        {
            get
            {
                StringBuilder builder = new StringBuilder();
                writeJson(builder, data);
                return builder.ToString();
            }
        }

        /// <summary>The JSON text, so that logging a GSData shows its fields.</summary>
        public override string ToString()
        {
            return JSON;
        }

        public bool ContainsKey(string key)
        {
            return data.ContainsKey(key);
        }

        /// <summary>Null when the key is missing or its value is null; numbers come back as their invariant text.</summary>
        public string GetString(string name)
        {
            object value;
            if (!data.TryGetValue(name, out value) || value == null)
                return null;
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public int? GetInt(string name)
        {
            object value;
            if (!data.TryGetValue(name, out value) || value == null)
                return null;
            return Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        public long? GetLong(string name)
        {
            object value;
            if (!data.TryGetValue(name, out value) || value == null)
                return null;
            return Convert.ToInt64(value, CultureInfo.InvariantCulture);
        }

        /// <summary>Null when the key is missing or does not hold an object.</summary>
        public GSData GetGSData(string name)
        {
            object value;
            data.TryGetValue(name, out value);
            return asGSData(value);
        }

        /// <summary>Null when the key is missing or does not hold a list.</summary>
        public List<GSData> GetGSDataList(string name)
        {
            object value;
            data.TryGetValue(name, out value);
            if (value == null || value is string || value is GSData || value is IDictionary<string, object> || !(value is IEnumerable))
                return null;

            List<GSData> list = new List<GSData>();
            foreach (object item in (IEnumerable)value)
            {
                list.Add(asGSData(item));
            }
            return list;
        }

        /// <summary>
        /// The value as plain JSON data: objects become Dictionary&lt;string, object&gt;, lists
        /// become List&lt;object&gt; (what a JSON parser hands out).
        /// </summary>
        internal static object ToPlain(object value)
        {
            GSData gsData = value as GSData;
            if (gsData != null)
                value = gsData.data;

            IDictionary<string, object> dictionary = value as IDictionary<string, object>;
            if (dictionary != null)
            {
                Dictionary<string, object> plain = new Dictionary<string, object>();
                foreach (KeyValuePair<string, object> entry in dictionary)
                {
                    plain.Add(entry.Key, ToPlain(entry.Value));
                }
                return plain;
            }

            if (value != null && !(value is string) && value is IEnumerable)
            {
                List<object> plainList = new List<object>();
                foreach (object item in (IEnumerable)value)
                {
                    plainList.Add(ToPlain(item));
                }
                return plainList;
            }

            return value;
        }

        private static GSData asGSData(object value)
        {
            GSData gsData = value as GSData;
            if (gsData != null)
                return gsData;
            IDictionary<string, object> dictionary = value as IDictionary<string, object>;
            if (dictionary != null)
                return new GSData(dictionary);
            return null;
        }

        private static void writeJson(StringBuilder builder, object value)
        {
            value = ToPlain(value);

            if (value == null)
            {
                builder.Append("null");
            }
            else if (value is string || value is char)
            {
                builder.Append('"');
                foreach (char c in value.ToString())
                {
                    switch (c)
                    {
                        case '"': builder.Append("\\\""); break;
                        case '\\': builder.Append("\\\\"); break;
                        case '\n': builder.Append("\\n"); break;
                        case '\r': builder.Append("\\r"); break;
                        case '\t': builder.Append("\\t"); break;
                        default:
                            if (c < ' ')
                                builder.Append("\\u").Append(((int)c).ToString("x4"));
                            else
                                builder.Append(c);
                            break;
                    }
                }
                builder.Append('"');
            }
            else if (value is bool)
            {
                builder.Append((bool)value ? "true" : "false");
            }
            else if (value is IDictionary<string, object>)
            {
                builder.Append('{');
                bool first = true;
                foreach (KeyValuePair<string, object> entry in (IDictionary<string, object>)value)
                {
                    if (!first)
                        builder.Append(',');
                    first = false;
                    writeJson(builder, entry.Key);
                    builder.Append(':');
                    writeJson(builder, entry.Value);
                }
                builder.Append('}');
            }
            else if (value is IList<object>)
            {
                builder.Append('[');
                bool first = true;
                foreach (object item in (IList<object>)value)
                {
                    if (!first)
                        builder.Append(',');
                    first = false;
                    writeJson(builder, item);
                }
                builder.Append(']');
            }
            else if (value is IFormattable)
            {
                builder.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
            }
            else
            {
                writeJson(builder, value.ToString());
            }
        }
    }
}
