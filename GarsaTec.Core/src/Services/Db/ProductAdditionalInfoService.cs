/*
 * Stores extra per-work data in the productAdditionalInfo collection of the shared LiteDatabase
 * and acts as the download record store. SetDownloadInfo creates or updates a work's record after
 * a download. CheckDownloaded and GetReloaded read records and treat a download directory that has
 * vanished as not downloaded, without saving that change. RepairMissingDownloadPath saves the
 * clearing, but only when the path's drive root still exists.
 */
using GarsaTec.Models.LiteDB;
using GarsaTec.Models.Messages;
using GarsaTec.Services.Download;
using LiteDB;
using NLog;

namespace GarsaTec.Services.Db;

/// <summary>
/// 商品追加情報のサービス操作クラス。
/// </summary>
public class ProductAdditionalInfoService : IDownloadRecordStore
{
    public readonly ILiteCollection<ProductAdditionalInfo> Collection;

    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// シングルトンインスタンスを返します。
    /// </summary>
    public static ProductAdditionalInfoService GetInstance() => _productAdditionalInfoService.Value;


    private static readonly Lazy<ProductAdditionalInfoService> _productAdditionalInfoService = new(() =>
    {
        return new ProductAdditionalInfoService();
    });


    private ProductAdditionalInfoService() : this(LiteDbService.GetInstance().LiteDatabase) { }

    // for test
    internal ProductAdditionalInfoService(LiteDatabase liteDatabase)
    {
        Collection = liteDatabase.GetCollection<ProductAdditionalInfo>("productAdditionalInfo");
        // The unique flag makes LiteDB reject a second document whose WorkId already exists.
        Collection.EnsureIndex(x => x.WorkId, true);
    }


    /// <summary>
    /// 構造体の全件取得を行う
    /// </summary>
    public IEnumerable<ProductAdditionalInfo> GetAll()
    {
        return Collection.FindAll();
    }

    /// <summary>
    /// 構造体の保存（最新情報に更新）を行う
    /// </summary>
    public void UpsertRecord(ProductAdditionalInfo record)
    {
        Collection.Upsert(record);
    }

    public bool CheckDownloaded(string workId)
    {
        var productAdditionalInfo = GetReloaded(workId);
        // A work counts as downloaded only when DownloadedAt is set and DownloadPath survives
        // GetReloaded. GetReloaded nulls both when the directory is gone, and the Downloaded flag
        // is never consulted here.
        if (productAdditionalInfo is not null && productAdditionalInfo.DownloadedAt.HasValue)
        {
            return productAdditionalInfo.DownloadPath is not null;
        }
        return false;
    }

    public void SetDownloadInfo(
        DownloadWork downloadWork,
        string path,
        bool hasExe,
        TimeProvider timeProvider)
    {
        var sourceInfo = Collection.FindOne(x => x.WorkId == downloadWork.WorkNumber);
        // A single timestamp from the injected TimeProvider, converted to local time, feeds
        // CreatedAt, DownloadedAt and UpdatedAt, so a newly created record has all three equal.
        DateTime now = timeProvider.GetUtcNow().LocalDateTime;
        // チェック処理のため、該当データが無ければ作成する
        sourceInfo ??= new ProductAdditionalInfo
        {
            WorkId = downloadWork.WorkNumber,
            WorkName = downloadWork.WorkName,
            Favorite = false,
            Hidden = false,
            CreatedAt = now
        };

        sourceInfo.DownloadPath = path;
        sourceInfo.DownloadedAt = now;
        sourceInfo.UpdatedAt = now;
        sourceInfo.Downloaded = true;
        sourceInfo.HasExe = hasExe;

        // Upsert inserts the new record, or replaces the existing one that FindOne returned.
        Collection.Upsert(sourceInfo);
    }

    /// <summary>
    /// データベースから指定した作品番号の情報を更新して取得する
    /// 展開先のパスが見つからない場合は展開済みかどうか判定しない
    /// </summary>
    public ProductAdditionalInfo? GetReloaded(string workId)
    {
        var sourceInfo = Collection.FindOne(x => x.WorkId == workId);
        // ファイルが存在しないならDL日時もない場合として処理する
        if(sourceInfo is not null && sourceInfo.DownloadPath is not null && !Directory.Exists(sourceInfo.DownloadPath))
        {
            // Only the returned object is changed and nothing is saved. The stored record keeps
            // its path until RepairMissingDownloadPath persists the clearing.
            sourceInfo.DownloadPath = null;
            sourceInfo.DownloadedAt = null;
        }
        return sourceInfo;
    }

    /// <summary>
    /// DownloadPathが指すディレクトリが消えているが、ドライブ自体はマウントされている場合に
    /// DownloadPathとDownloadedAtをnullに戻す。
    /// リムーバブルディスク／ネットワークドライブ／可搬ディスク等が未接続なだけのケースでは
    /// データを保持するため、ドライブ未接続時は情報を消さない。
    /// </summary>
    /// <returns>情報を消した場合はtrue</returns>
    public bool RepairMissingDownloadPath(string workId)
    {
        var info = Collection.FindOne(x => x.WorkId == workId);
        if (info is null || info.DownloadPath is null)
        {
            return false;
        }
        // For example, if D:\Games\X is missing but D:\ exists, the record is cleared. If drive D:
        // is not mounted, the root check fails and the record is kept.
        if (Directory.Exists(info.DownloadPath) || !IsVolumeAvailable(info.DownloadPath))
        {
            return false;
        }

        info.DownloadPath = null;
        info.DownloadedAt = null;
        Collection.Upsert(info);
        return true;
    }

    private static bool IsVolumeAvailable(string path)
    {
        try
        {
            string? root = Path.GetPathRoot(path);
            // A relative path has an empty root, so it counts as an unavailable volume and its
            // record is left untouched.
            return !string.IsNullOrEmpty(root) && Directory.Exists(root);
        }
        catch (ArgumentException)
        {
            // A path that cannot be parsed is also treated as an unavailable volume, which keeps
            // the stored information.
            return false;
        }
    }
}
