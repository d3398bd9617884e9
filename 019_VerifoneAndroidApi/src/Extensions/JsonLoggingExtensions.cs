/*
 * Logs any object as JSON. DepthLimit claims each class type except string, object and
 * collections, and builds a Writer<T> for it. That writer emits the object's public instance
 * properties through the same options, so nested objects come back to Writer and its depth check.
 */
using System.Collections;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace VerifoneAndroidApi;

public static class JsonLoggingExtensions
{
    /// <summary>
    /// Objects nested deeper than maxDepth are written as "…" instead of being expanded, and a
    /// property whose getter throws is left out, so any SDK object can be logged.
    /// </summary>
    public static JsonSerializerOptions ConfigureForLogging(this JsonSerializerOptions options, int maxDepth)
    {
        options.Converters.Add(new DepthLimit(maxDepth));
        return options;
    }

    private sealed class DepthLimit(int maxDepth) : JsonConverterFactory
    {
        /// <summary>
        /// Collections keep the default converter, but their class-typed elements still pass
        /// through Writer.
        /// </summary>
        public override bool CanConvert(Type t) =>
            t.IsClass && t != typeof(string) && t != typeof(object) && !typeof(IEnumerable).IsAssignableFrom(t);

        public override JsonConverter CreateConverter(Type t, JsonSerializerOptions options) =>
            (JsonConverter)Activator.CreateInstance(typeof(Writer<>).MakeGenericType(t), maxDepth);
    }

    private sealed class Writer<T>(int maxDepth) : JsonConverter<T>
    {
        public override T Read(ref Utf8JsonReader reader, Type t, JsonSerializerOptions options) => throw new NotSupportedException();

        public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
        {
            // CurrentDepth counts the objects already open. With maxDepth 2, the root is written
            // at depth 0 and its child objects at depth 1, but grandchildren reach depth 2 and
            // become "…".
            if (writer.CurrentDepth >= maxDepth) { writer.WriteStringValue("…"); return; }
            writer.WriteStartObject();
            foreach (var p in value.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                // Indexers are skipped because GetValue would need index arguments.
                if (p.GetIndexParameters().Length > 0) continue;
                object v;
                try { v = p.GetValue(value); } catch { continue; }
                writer.WritePropertyName(p.Name);
                JsonSerializer.Serialize(writer, v, p.PropertyType, options);
            }
            writer.WriteEndObject();
        }
    }
}
