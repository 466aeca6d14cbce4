/*
 * Carries a dispatched command and its raw JSON text. GetData deserializes the text again as
 * WebViewMessageBase<T> and throws JsonException when the message or its Data is null, e.g.
 * {"data":null}.
 */
using System.Text.Json;
using GarsaTec.Models.Messages;

namespace GarsaTec.Bridges.Dispatch;

public sealed class BridgeRequest
{
    public BridgeRequest(string command, string text)
    {
        Command = command;
        Text = text;
    }

    public string Command { get; }

    public string Text { get; }

    public T GetData<T>()
    {
        var message = JsonSerializer.Deserialize<WebViewMessageBase<T>>(Text);
        if (message is not { Data: not null })
        {
            throw new JsonException($"Data of {Command} is null");
        }

        return message.Data;
    }
}
