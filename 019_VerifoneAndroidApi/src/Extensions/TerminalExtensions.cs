/*
 * Turns a FenleZo Payment into indented JSON for logging. Enums are written as names, escaping is
 * relaxed, and the result goes through ConfigureForLogging.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Encodings.Web;
using VerifoneAndroidApi.Core;

namespace VerifoneAndroidApi.Extensions;

public static class TerminalExtensions
{
    /// <summary>
    /// An expression-bodied property, so each access builds a new options object. System.Text.Json
    /// makes options read-only once they are used, so a shared instance could not be reconfigured
    /// per call.
    /// </summary>
    internal static JsonSerializerOptions CreateBaseLogOpts => new()
    {
        WriteIndented = true,
        Converters = { new JsonStringEnumConverter() },
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };
    
    /// <summary>
    /// The new options and maxDepth, which defaults to 3, are handed to ConfigureForLogging before
    /// serializing.
    /// </summary>
    public static string Serialize(this global::FenleZo.Payment payment, int maxDepth = 3)
        => JsonSerializer.Serialize(payment, CreateBaseLogOpts.ConfigureForLogging(maxDepth));
}
