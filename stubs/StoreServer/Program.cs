// ストアとサインインのサーバーの代役(ローカル実行とテスト用): `dotnet run --project stubs/StoreServer` の入口。
using System.Security.Cryptography.X509Certificates;

namespace StoreServer;

/// <summary>
/// Starts the host on port 8443 and writes its appsettings and certificate to the temp folder. It
/// then prints the environment variables the app needs and runs until shutdown.
/// </summary>
internal static class Program
{
    /// <summary>決まったポート(8443〜8449)で起動し、アプリに渡す appsettings と環境変数を表示する</summary>
    private static async Task Main()
    {
        await using var host = await StoreServerHost.StartAsync(8443);
        var path = host.WriteAppSettings(Path.Combine(Path.GetTempPath(), "evnelin-storeserver.appsettings.json"));

        foreach (var (key, url) in host.BaseUrls)
            Console.WriteLine($"{key,-17} {url}");
        Console.WriteLine($"appsettings: {path}");
        Console.WriteLine("アプリに渡す環境変数:");
        Console.WriteLine($"NEST_E2E_APPSETTINGS={path}");
        Console.WriteLine($"NEST_E2E_TRUSTED_CERT_SHA256={host.CertificateHash}");

        // WebView2 のページ(サインイン・ストア)は Windows の信頼する証明書しか通さない
        var certificatePath = Path.ChangeExtension(path, ".cer");
        await File.WriteAllBytesAsync(certificatePath, host.Certificate.Export(X509ContentType.Cert));
        Console.WriteLine($"WebView2 のページ用に信頼する証明書: certutil -user -addstore Root \"{certificatePath}\"");
        Console.WriteLine("Ctrl+C で止まります。");

        await host.WaitForShutdownAsync();
    }
}
