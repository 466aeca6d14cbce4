// ストアとサインインのサーバーの代役(ローカル実行とテスト用): 待ち受け、起動時に作る証明書、アプリ向けの appsettings。
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Server.Kestrel.Core;

namespace StoreServer;

/// <summary>
/// 代役のサーバー。このマシンの中だけで、接続先ごとに別のポートの HTTPS で待ち受ける。
/// サインインは 127.0.0.1、それ以外は localhost の名前で案内する(ログインのホストを分けるため)。
/// </summary>
public sealed class StoreServerHost : IAsyncDisposable
{
    /// <summary>待ち受けの名前(並びはポートの順)</summary>
    private static readonly string[] Sites = ["api", "channel", "viewer", "download", "trial", "cien", "login"];

    /// <summary>アプリの http:*Domain の鍵 → 待ち受けの名前</summary>
    private static readonly (string Key, string Site)[] Domains =
    [
        ("apiDomain", "api"), ("webDomain", "api"), ("productWebDomain", "api"), ("customerDomain", "api"),
        ("channelDomain", "channel"), ("viewerDomain", "viewer"), ("downloadDomain", "download"),
        ("trialDomain", "trial"), ("cienDomain", "cien"), ("loginDomain", "login"),
    ];

    private readonly WebApplication _app;
    private readonly ListenOptions[] _listens = new ListenOptions[Sites.Length];

    private StoreServerHost(int firstPort, StoreData data)
    {
        Certificate = CreateCertificate();
        State = new StoreState(data);

        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.WebHost.ConfigureKestrel(kestrel =>
        {
            for (var i = 0; i < Sites.Length; i++)
            {
                var index = i;
                kestrel.Listen(IPAddress.Loopback, firstPort == 0 ? 0 : firstPort + i, listen =>
                {
                    listen.UseHttps(Certificate);
                    _listens[index] = listen;
                });
            }
        });
        _app = builder.Build();
        // 受けたポートで接続先を見分け、パスの先頭に待ち受けの名前を付ける
        _app.Use((context, next) =>
        {
            var index = Array.FindIndex(_listens, l => l.IPEndPoint?.Port == context.Connection.LocalPort);
            context.Request.Path = "/" + Sites[index] + context.Request.Path;
            return next(context);
        });
        _app.UseRouting();
        StoreEndpoints.Map(_app, this);
    }

    /// <summary>起動時に作った自己署名の証明書(localhost と 127.0.0.1)</summary>
    public X509Certificate2 Certificate { get; }

    /// <summary>証明書の SHA-256(16 進)。NEST_E2E_TRUSTED_CERT_SHA256 に渡す値</summary>
    public string CertificateHash => Certificate.GetCertHashString(HashAlgorithmName.SHA256);

    /// <summary>データとセッションなどの状態。テストの下準備に使う</summary>
    public StoreState State { get; }

    /// <summary>アプリの http:*Domain の鍵(apiDomain など)→ その接続先の URL(末尾 /)</summary>
    public IReadOnlyDictionary<string, string> BaseUrls { get; private set; } = new Dictionary<string, string>();

    /// <summary>
    /// 起動する。<paramref name="firstPort"/> が 0 なら空いているポート、それ以外はそこから順に 7 つ使う
    /// </summary>
    /// <param name="firstPort">最初のポート</param>
    /// <param name="data">返すデータ。null は同梱の data.json</param>
    public static async Task<StoreServerHost> StartAsync(int firstPort = 0, StoreData? data = null)
    {
        var host = new StoreServerHost(firstPort, data ?? StoreData.Load());
        await host._app.StartAsync();
        host.BaseUrls = Domains.ToDictionary(d => d.Key, d => host.Url(d.Site));
        return host;
    }

    /// <summary>アプリに読ませる appsettings(接続先をこの代役に向け、解析送信は止める)</summary>
    public string GetAppSettingsJson()
    {
        var http = new JsonObject();
        foreach (var (key, url) in BaseUrls)
            http[key] = url;
        http["externalLoginHosts"] = new JsonArray();
        var settings = new JsonObject { ["http"] = http, ["firebase"] = new JsonObject { ["enabled"] = false } };
        return settings.ToJsonString(new JsonSerializerOptions { WriteIndented = true });
    }

    /// <summary>appsettings を書き出してそのパスを返す。NEST_E2E_APPSETTINGS に渡す値</summary>
    public string WriteAppSettings(string path)
    {
        File.WriteAllText(path, GetAppSettingsJson());
        return path;
    }

    /// <summary>Ctrl+C などで止められるまで待つ</summary>
    internal Task WaitForShutdownAsync() => _app.WaitForShutdownAsync();

    internal string Url(string site)
    {
        var port = _listens[Array.IndexOf(Sites, site)].IPEndPoint!.Port;
        return $"https://{(site == "login" ? "127.0.0.1" : "localhost")}:{port}/";
    }

    public async ValueTask DisposeAsync()
    {
        await _app.StopAsync();
        await _app.DisposeAsync();
        Certificate.Dispose();
    }

    private static X509Certificate2 CreateCertificate()
    {
        using var rsa = RSA.Create(2048);
        var request = new CertificateRequest("CN=localhost", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        var names = new SubjectAlternativeNameBuilder();
        names.AddDnsName("localhost");
        names.AddIpAddress(IPAddress.Loopback);
        request.CertificateExtensions.Add(names.Build());
        request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension([new Oid("1.3.6.1.5.5.7.3.1")], false));
        using var created = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
        // Windows の TLS は一時的な鍵を使えないため PFX を通して読み直す
        return X509CertificateLoader.LoadPkcs12(created.Export(X509ContentType.Pfx), null);
    }
}
