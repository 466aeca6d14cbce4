using System.Text.Json;
using GarsaTec.Bridges.Dispatch;
using GarsaTec.Bridges.Dispatch.Handlers;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Models.LiteDB;
using GarsaTec.Services.Db;
using GarsaTec.Services.WebView;

namespace GarsaTec.Core.Tests;

public class LibraryCommandsTests
{
    private const string PageSource = "http://nest.example/index.html#/library";

    private readonly List<JsonElement> _posted = new();

    private BridgeOutbound CreateOutbound()
        => BridgeOutbound.ForWindow("MainWindow", () => PageSource,
            json => _posted.Add(JsonDocument.Parse(json).RootElement.Clone()));

    private static Task<BridgeDispatchResult> Send(BridgeDispatcher dispatcher, string command, object data)
        => dispatcher.DispatchAsync(PageSource,
            () => JsonSerializer.Serialize(new { Command = command, Data = data, RequestId = "1" }));

    [Fact]
    public async Task SyncAdditional_posts_the_stored_records()
    {
        var records = ProductAdditionalInfoService.GetInstance();
        records.UpsertRecord(new ProductAdditionalInfo { WorkId = "RJ01000001", WorkName = "Sync" });
        var outbound = CreateOutbound();
        var dispatcher = BridgeDispatcher.ForWindow("MainWindow", outbound)
            .Register(new SyncAdditionalHandler(outbound, new ProductRecordStore(records)));

        await Send(dispatcher, "syncAdditional", new { });

        var message = Assert.Single(_posted);
        Assert.Equal("syncAdditional", message.GetProperty("command").GetString());
        Assert.Equal("Sync",
            message.GetProperty("data").GetProperty("RJ01000001").GetProperty("work_name").GetString());
    }
}
