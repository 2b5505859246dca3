// Stand-in for MiniJSON (Json.Deserialize): the parsing is handed on to LitJson; the result has MiniJSON's shape -
// Dictionary<string, object>, List<object>, string, long, double, bool or null (null also for text that isn't JSON).
using System.Collections.Generic;
using LitJson;

namespace MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try { return Convert(JsonMapper.ToObject(json)); }
            catch (JsonException) { return null; }
        }

        static object Convert(JsonData d)
        {
            if (d == null) return null;
            if (d.IsObject)
            {
                var o = new Dictionary<string, object>();
                foreach (var k in d.Keys) o[k] = Convert(d[k]);
                return o;
            }
            if (d.IsArray)
            {
                var l = new List<object>();
                for (int i = 0; i < d.Count; i++) l.Add(Convert(d[i]));
                return l;
            }
            if (d.IsString) return (string)d;
            if (d.IsBoolean) return (bool)d;
            if (d.IsInt) return (long)(int)d;
            if (d.IsLong) return (long)d;
            if (d.IsDouble) return (double)d;
            return null;
        }
    }
}
