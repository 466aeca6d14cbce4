/*
 * Packs a command name and a payload of any type into one object and serializes it to a JSON
 * string with System.Text.Json.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using GarsaTec.Models.LiteDB;

namespace GarsaTec.Bridges;

public class BridgeMessage<T>
{
    /// <summary>
    /// No naming policy is set, so the JSON keys are the property names exactly as written: command
    /// and data.
    /// </summary>
    public required string command { get; set; }
    public required T data { get; set; }

    /// <summary>
    /// JSON文字列に変換します。
    /// </summary>
    public static string serialize(string command, T data)
    {
        BridgeMessage<T> bridge = new()
        {
            command = command,
            data = data,
        };
        // IncludeFields makes public fields on the payload type serialize as well; by default only
        // properties are written.
        JsonSerializerOptions options = new()
        {
            IncludeFields = true,
        };

        return JsonSerializer.Serialize(bridge, options);
    }
}
