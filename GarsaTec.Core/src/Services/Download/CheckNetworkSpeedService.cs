/*
 * Measures download speed by fetching a fixed number of bytes from a public speed test endpoint
 * and timing it. The result is cached in _speed, and a failed run keeps the previous value. Until
 * a run succeeds, GetSpeed returns null.
 */
using System.Diagnostics;
using System.Net.Http;
using NLog;

namespace GarsaTec.Services.Download;

/// <summary>
/// 計測用のデータを受信して回線の速度を測る
/// </summary>
public class CheckNetworkSpeedService(HttpClient httpClient) : ICheckNetworkSpeedService
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    /// <summary>計測で受信するバイト数</summary>
    private const int TestBytes = 1_000_000;

    /// <summary>直近の計測値(キロバイト/秒)</summary>
    private double? _speed;

    /// <summary>速度を計測する。失敗したら前回の値を残す</summary>
    public async Task TrySpeedTest()
    {
        try
        {
            var stopwatch = Stopwatch.StartNew();
            var bytes = await httpClient.GetByteArrayAsync($"https://speed.cloudflare.com/__down?bytes={TestBytes}");
            // The count uses the bytes actually received, and the time includes connection setup.
            // For example, 1,000,000 bytes in 2 seconds gives 1000 / 2 = 500 KB/s.
            _speed = bytes.Length / 1000.0 / stopwatch.Elapsed.TotalSeconds;
        }
        catch (Exception e)
        {
            Logger.Warn(e, "回線速度の計測に失敗しました");
        }
    }

    /// <summary>直近の計測値(キロバイト/秒)。未計測なら null。確認ダイアログはバイト数をこれで割って秒にする</summary>
    public double? GetSpeed() => _speed;
}
