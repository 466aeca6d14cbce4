/*
 * Packs a directory name and path into a DirectoryResponse and serializes it under the "directory"
 * command.
 */
using System.Text.Json.Serialization;
using GarsaTec.Models.ApiResponses;

namespace GarsaTec.Bridges;

public class DirectoryBridge
{
    public static string GetBridgeMessage(string name, string path)
    {
        var response = new DirectoryResponse
        {
            Name = name,
            Path = path
        };

        return BridgeMessage<DirectoryResponse>.serialize("directory", response);
    }
}
