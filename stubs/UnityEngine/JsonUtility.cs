// Stand-in for the Unity engine: JsonUtility.ToJson - an object's serialized fields (as Serializer picks them) as JSON.
using System;
using System.Collections;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) => ToJson(obj, false);

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var sb = new StringBuilder();
            // A top-level string, number or list is written as that value here, while Unity writes
            // {} for a primitive or array passed directly.
            Write(sb, obj, prettyPrint ? 0 : -1);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, object v, int indent)
        {
            string nl = indent >= 0 ? "\n" + new string(' ', 4 * (indent + 1)) : "";
            string end = indent >= 0 ? "\n" + new string(' ', 4 * indent) : "";
            int inner = indent >= 0 ? indent + 1 : -1;
            switch (v)
            {
                // A null field is written as null here, while Unity writes "" for a null string
                // field.
                case null: sb.Append("null"); return;
                case string s: sb.Append('"').Append(s.Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n")).Append('"'); return;
                case bool b: sb.Append(b ? "true" : "false"); return;
                case Enum e: sb.Append(Convert.ToInt64(e).ToString(CultureInfo.InvariantCulture)); return;
                case IFormattable f when v.GetType().IsPrimitive || v is decimal: sb.Append(f.ToString(null, CultureInfo.InvariantCulture)); return;
                case Object o: sb.Append("{\"instanceID\":").Append(o.GetInstanceID()).Append('}'); return;
                case IList list:
                    sb.Append('[');
                    for (int i = 0; i < list.Count; i++) { if (i > 0) sb.Append(','); sb.Append(nl); Write(sb, list[i], inner); }
                    if (list.Count > 0) sb.Append(end);
                    sb.Append(']');
                    return;
            }
            sb.Append('{');
            bool first = true;
            foreach (var field in Serializer.SerializedFields(v.GetType()))
            {
                if (!first) sb.Append(',');
                first = false;
                sb.Append(nl).Append('"').Append(field.Name).Append("\":").Append(indent >= 0 ? " " : "");
                Write(sb, field.GetValue(v), inner);
            }
            if (!first) sb.Append(end);
            sb.Append('}');
        }
    }
}
