// A stand-in for GameDevWare.Serialization, the Colyseus SDK's JSON library: a few lines over
// System.Text.Json, fields included.
using System.Text.Json;

namespace GameDevWare.Serialization
{
    public static class Json
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string SerializeToString(object value) => JsonSerializer.Serialize(value, options);
        public static T Deserialize<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }
}
