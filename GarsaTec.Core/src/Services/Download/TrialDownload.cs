/*
 * Turns a trial download link into a Work and a DownloadMessage. WorkIdOf takes the file name of
 * the URL path, drops its extension and everything from the first underscore, and keeps the result
 * only if WorkIdValidator accepts it. PrepareAsync then fetches the work details, stopping with
 * null if there is no id or no detail. It fetches the file size only after that, builds the Work,
 * and fills a one-file download request from the same values.
 */
using System.IO;
using GarsaTec.Models.LiteDB;
using GarsaTec.Models.Messages;
using GarsaTec.Services.Api;
using GarsaTec.Utilities;
using static GarsaTec.Constants.LanguageEnum;

namespace GarsaTec.Services.Download;

/// <summary>
/// ストアのリンクから作品 ID を読み、体験版のリンクを体験版の作品とダウンロード要求にする。
/// </summary>
public static class TrialDownload
{
    /// <summary>
    /// リンクのファイル名(拡張子と「_」以降を除く)が作品 ID ならそれを返す。
    /// 例: …/product_id/RJ123456.html、…/RJ123456_trial.zip
    /// </summary>
    public static string? WorkIdOf(string url)
    {
        // Relative or unparsable links give null.
        if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
        {
            return null;
        }

        var workId = Path.GetFileNameWithoutExtension(uri.AbsolutePath).Split('_')[0];
        return WorkIdValidator.IsValid(workId) ? workId : null;
    }

    /// <summary>
    /// 体験版のリンクの作品詳細とファイルサイズを取り、一覧に残す作品と確認窓へ渡す要求を作る。
    /// 作品 ID が読めない・作品詳細が無い場合は null。
    /// </summary>
    public static async Task<(Work Work, DownloadMessage Download)?> PrepareAsync(
        Uri url,
        IProductDetailService details,
        ITrialFileSizeService sizes,
        LanguageEvnelinEnum locale,
        TimeProvider timeProvider)
    {
        var workId = WorkIdOf(url.ToString());
        if (workId == null)
        {
            return null;
        }

        // The detail service may return null or an empty list; both mean no work, and only the
        // first entry is used.
        var detail = (await details.Execute(workId, locale))?.FirstOrDefault();
        if (detail == null)
        {
            return null;
        }

        // The size request happens only for a link whose work is known.
        var size = await sizes.Execute(url);
        var work = Work.ConvertFromWorkDetail(detail, true, url.ToString(), timeProvider);
        // The save names equal the display names, and Upgrade is false, so this is always a fresh
        // download request.
        var download = new DownloadMessage
        {
            WorkNumber = work.WorkId,
            WorkName = work.WorkName,
            WorkType = work.WorkType,
            MakerName = work.MakerName,
            SaveMakerName = work.MakerName,
            SaveWorkName = work.WorkName,
            ContentsFileSize = size,
            Upgrade = false,
            ImageThumbnail = Image(work.WorkId, work.ImageThumbnailUrl),
            ImageMain = Image(work.WorkId, work.ImageMainUrl),
            DownloadFiles =
            [
                new DownloadFile
                {
                    // The single file entry takes its name from the link path, and its size is
                    // written out in bytes with unit "B".
                    Id = "1",
                    FileName = Path.GetFileName(url.AbsolutePath),
                    FileSize = size.ToString(),
                    FileSizeUnit = "B",
                    Url = url.ToString()
                }
            ]
        };
        return (work, download);
    }

    /// <summary>
    /// Image sizes are not known here, so they stay empty; a missing URL also becomes an empty
    /// string.
    /// </summary>
    private static MessageImage Image(string workId, string? url)
        => new() { Id = workId, Url = url ?? "", Height = "", Width = "" };
}
