using System.ComponentModel;
using System.Net;
using System.Net.Http;
using NLog;

namespace GarsaTec.Services.Download;

/// <summary>
/// Single-chunk wrapper over Downloader.DownloadService that re-raises its events with this
/// instance as sender.
/// </summary>
public sealed class FileDownloader : IFileDownloader, IDisposable
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    private readonly Downloader.DownloadService _downloader;
    private readonly Downloader.DownloadConfiguration _configuration;
    private readonly string? _cookie;
    private SocketsHttpHandler? _handler;

    public event EventHandler<FileDownloadStartedEventArgs>? DownloadStarted;

    public event EventHandler<FileDownloadProgressEventArgs>? DownloadProgressChanged;

    public event EventHandler<AsyncCompletedEventArgs>? DownloadFileCompleted;

    public FileDownloader(string? cookie)
    {
        _cookie = cookie;

        _configuration = new Downloader.DownloadConfiguration
        {
            ChunkCount = 1,
            ParallelDownload = false,
            // Auth travels in a handler-level cookie scope, not per-request headers, so it
            // reaches every request the handler sends, including redirect hops.
            CustomHttpMessageHandlerFactory = () =>
                _handler ??= DownloaderHttpHandler.Create(null),
        };

        _downloader = new Downloader.DownloadService(_configuration);
        _downloader.DownloadStarted += (_, args)
            => DownloadStarted?.Invoke(this, new(args.FileName, args.TotalBytesToReceive));

        _downloader.DownloadProgressChanged += (_, args)
            => DownloadProgressChanged
            ?.Invoke(this, new(args.ProgressPercentage, args.TotalBytesToReceive,
                                    args.ReceivedBytesSize, args.BytesPerSecondSpeed,
                                    args.AverageBytesPerSecondSpeed));

        _downloader.DownloadFileCompleted += (_, args)
            => DownloadFileCompleted?.Invoke(this, args);
    }

    /// <summary>
    /// Builds the per-download auth scope. Null or blank input yields an empty container, and a
    /// cookie whose fallback name is rejected is dropped, which also leaves it empty.
    /// </summary>
    internal static CookieContainer CreateCookieContainer(string? setCookie, Uri location)
    {
        var container = new CookieContainer();
        if (string.IsNullOrWhiteSpace(setCookie))
            return container;
        try
        {
            container.SetCookies(location, setCookie);
        }
        catch (CookieException)
        {
            // The cookie's domain does not match the download host, so the Uri-based
            // SetCookies rejects it. Take the first name/value pair only (attributes such as
            // `;Path=/` must not pollute it) and bind it to the download host.
            Logger.Debug("DL auth scope - Set-Cookie domain does not match the download host; bound to the host only");
            // "sid=abc; Path=/" gives pair "sid=abc", name "sid", value "abc". at > 0 skips pairs
            // without '=' or with an empty name.
            var pair = setCookie.Split(';')[0];
            int at = pair.IndexOf('=');
            if (at > 0)
            {
                try
                {
                    container.Add(new Cookie(pair[..at].Trim(), pair[(at + 1)..].Trim(), "/", location.Host));
                }
                catch (CookieException) { /* non-conformant cookie name */ }
            }
        }

        // Mark the auth scope cookies Secure on https downloads.
        if (location.Scheme == Uri.UriSchemeHttps)
        {
            foreach (Cookie cookie in container.GetAllCookies())
                cookie.Secure = true;
        }
        return container;
    }

    public Task DownloadFileTaskAsync(string url, string filePath)
    {
        // Throws for a relative or malformed url before the previous handler is touched.
        var location = new Uri(url);
        var container = CreateCookieContainer(_cookie, location);
        foreach (Cookie cookie in container.GetAllCookies())
            Logger.Debug($"DL auth scope - domain={cookie.Domain} path={cookie.Path} " +
                         $"secure={cookie.Secure} (download host {location.Host})");

        // One handler per file operation, holding this download's cookie scope.
        _handler?.Dispose();
        // Assigned before starting because the configured factory hands out whatever _handler
        // holds when it runs, so this download gets its own cookies.
        _handler = DownloaderHttpHandler.Create(container);
        return _downloader.DownloadFileTaskAsync(url, filePath);
    }

    public void Pause() => _downloader.Pause();

    public void Resume() => _downloader.Resume();

    public void CancelAsync() => _downloader.CancelAsync();

    public void Dispose()
    {
        _downloader.Dispose();
        _handler?.Dispose();
        // Cleared so a later factory call builds a fresh cookie-less handler rather than returning
        // a disposed one.
        _handler = null;
    }
}

public sealed record FileDownloadStartedEventArgs(string FileName, long TotalBytesToReceive);
