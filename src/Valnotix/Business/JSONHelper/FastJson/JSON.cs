/*
 * Adapter that gives fastJSON-style ToJSON and ToObject calls on top of Newtonsoft.Json through
 * the shared Instance. StringUnicode picks how strings are escaped.
 */
using Newtonsoft.Json;

namespace Valnotix.Business.JSONHelper.FastJson
{
    /// <summary>The fastJSON calls of the client (ToJSON/ToObject), carried out by Newtonsoft.Json.</summary>
    public class JSONParamters
    {
        public bool EnableAnonymousTypes;
        /// <summary>Escape non-ASCII characters as \uXXXX.</summary>
        public bool StringUnicode = true;
    }

    public class JSON
    {
        public static readonly JSON Instance = new JSON();
        public string ToJSON(object obj) => ToJSON(obj, new JSONParamters());
        public string ToJSON(object obj, JSONParamters p) => JsonConvert.SerializeObject(obj, new JsonSerializerSettings
        {
            StringEscapeHandling = p.StringUnicode ? StringEscapeHandling.EscapeNonAscii : StringEscapeHandling.Default
        });
        public T ToObject<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }
}
