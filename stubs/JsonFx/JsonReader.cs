// Stand-in for JsonFx's JsonFx.Json.JsonReader: hands on to System.Text.Json (fields included).
using System.Text.Json;

namespace JsonFx.Json
{
    public static class JsonReader
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static T Deserialize<T>(string value) { return JsonSerializer.Deserialize<T>(value, Options); }
    }
}
