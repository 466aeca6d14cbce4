// Stand-in for the Downloader package (bezzad), which no registry here serves.
// Written from the core's calls (FileDownloader, UpdateInstallerDownloader), not from the real library:
// one HTTP GET streamed to the file (ChunkCount / ParallelDownload are ignored).

using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using Microsoft.Extensions.Logging;

namespace Downloader;

/// <summary>
/// URL を 1 本のストリームでファイルへ落とす。失敗・取り消しは例外でなく <see cref="DownloadFileCompleted"/> で知らせる
/// </summary>
public class DownloadService(DownloadConfiguration options, ILoggerFactory? loggerFactory = null) : IDisposable
{
    /// <summary>
    /// 直近の速度を測る間隔
    /// </summary>
    private static readonly TimeSpan SpeedWindow = TimeSpan.FromSeconds(1);

    /// <summary>
    /// Streams one HTTP GET per call straight into the target file and reports only through the
    /// three events, never by throwing. RunAsync builds an HttpClient from the configured handler
    /// factory, or from a SocketsHttpHandler it disposes itself. It catches every failure and then
    /// raises DownloadFileCompleted with the error or the cancelled flag. Pause installs a
    /// TaskCompletionSource that the read loop awaits before each read, and Resume completes it. If
    /// a read fails after a pause, CopyAsync asks again with a Range from the bytes already
    /// written. When the answer is not 206, it empties the file and starts over.
    /// </summary>
    private readonly ILogger? _logger = loggerFactory?.CreateLogger<DownloadService>();
    private CancellationTokenSource? _cts;
    private TaskCompletionSource? _pause;
    private Task _download = Task.CompletedTask;

    public event EventHandler<DownloadStartedEventArgs>? DownloadStarted;
    public event EventHandler<DownloadProgressChangedEventArgs>? DownloadProgressChanged;
    public event EventHandler<AsyncCompletedEventArgs>? DownloadFileCompleted;

    /// <summary>
    /// ダウンロードする。終わると <see cref="DownloadFileCompleted"/> を出す
    /// </summary>
    public Task DownloadFileTaskAsync(string url, string path)
    {
        var cts = new CancellationTokenSource();
        _cts = cts;
        return _download = RunAsync(url, path, cts.Token);
    }

    /// <summary>
    /// 一時停止する。受信は <see cref="Resume"/> まで止まる
    /// </summary>
    public void Pause() =>
        Interlocked.CompareExchange(ref _pause, new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously), null);

    /// <summary>
    /// 一時停止を解く
    /// </summary>
    public void Resume() => Interlocked.Exchange(ref _pause, null)?.TrySetResult();

    /// <summary>
    /// 取り消す。完了の通知は Cancelled になる
    /// </summary>
    public void CancelAsync() => _cts?.Cancel();

    /// <summary>
    /// 取り消して、完了の通知まで待つタスクを返す
    /// </summary>
    public Task CancelTaskAsync()
    {
        _cts?.Cancel();
        return _download;
    }

    public void Dispose() => _cts?.Cancel();

    private async Task RunAsync(string url, string path, CancellationToken token)
    {
        Exception? error = null;
        bool cancelled = false;
        try
        {
            var handler = options.CustomHttpMessageHandlerFactory?.Invoke();
            using var client = new HttpClient(handler ?? new SocketsHttpHandler(), disposeHandler: handler is null);
            await CopyAsync(client, url, path, token);
        }
        catch (OperationCanceledException) when (token.IsCancellationRequested)
        {
            cancelled = true;
        }
        catch (Exception e)
        {
            _logger?.LogError(e, "Download failed: {Url}", url);
            error = e;
        }
        DownloadFileCompleted?.Invoke(this, new AsyncCompletedEventArgs(error, cancelled, null));
    }

    private async Task CopyAsync(HttpClient client, string url, string path, CancellationToken token)
    {
        var response = await GetAsync(client, url, 0, token);
        try
        {
            long total = response.Content.Headers.ContentLength ?? 0;
            DownloadStarted?.Invoke(this, new DownloadStartedEventArgs(Path.GetFileName(path), total));

            await using var file = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None);
            var stream = await response.Content.ReadAsStreamAsync(token);
            var buffer = new byte[81920];
            long received = 0;
            var clock = Stopwatch.StartNew(); // 一時停止中は止めて平均速度から除く
            var windowStart = TimeSpan.Zero;
            long windowBytes = 0;
            double speed = 0;
            bool pausedSinceConnect = false;
            while (true)
            {
                if (_pause is { } pause)
                {
                    clock.Stop();
                    await pause.Task.WaitAsync(token);
                    clock.Start();
                    pausedSinceConnect = true;
                }

                int read;
                try
                {
                    read = await stream.ReadAsync(buffer, token);
                }
                catch (Exception e) when (pausedSinceConnect && e is IOException or HttpRequestException)
                {
                    // 一時停止の間に切れた接続を、書き終えた所からの Range 要求でつなぎ直す
                    _logger?.LogDebug(e, "Reconnecting from byte {Received}", received);
                    response.Dispose();
                    response = await GetAsync(client, url, received, token);
                    if (response.StatusCode == HttpStatusCode.PartialContent)
                    {
                        total = received + (response.Content.Headers.ContentLength ?? 0);
                    }
                    else
                    {
                        // Range を受け付けないサーバーは最初から送り直す
                        received = 0;
                        file.SetLength(0);
                        file.Position = 0;
                        total = response.Content.Headers.ContentLength ?? 0;
                    }
                    stream = await response.Content.ReadAsStreamAsync(token);
                    pausedSinceConnect = false;
                    continue;
                }
                if (read == 0)
                    break;

                await file.WriteAsync(buffer.AsMemory(0, read), token);
                received += read;
                windowBytes += read;
                var now = clock.Elapsed;
                if (now - windowStart >= SpeedWindow)
                {
                    speed = windowBytes / (now - windowStart).TotalSeconds;
                    windowStart = now;
                    windowBytes = 0;
                }
                DownloadProgressChanged?.Invoke(this, new DownloadProgressChangedEventArgs(
                    total > 0 ? received * 100.0 / total : 0,
                    total,
                    received,
                    speed,
                    now.TotalSeconds > 0 ? received / now.TotalSeconds : 0));
            }
        }
        finally
        {
            response.Dispose();
        }
    }

    /// <summary>
    /// GET を送り、ヘッダーまで受け取る。<paramref name="from"/> が 0 より大きければその位置からの Range 要求にする
    /// </summary>
    private static async Task<HttpResponseMessage> GetAsync(HttpClient client, string url, long from, CancellationToken token)
    {
        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        if (from > 0)
            request.Headers.Range = new RangeHeaderValue(from, null);
        var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, token);
        try
        {
            response.EnsureSuccessStatusCode();
        }
        catch
        {
            response.Dispose();
            throw;
        }
        return response;
    }
}
