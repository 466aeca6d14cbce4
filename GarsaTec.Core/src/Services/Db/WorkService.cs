/*
 * Exposes the work collection of the shared LiteDatabase through a lazily created singleton, with
 * a unique index on WorkId. GetAll and Upsert pass straight through to LiteDB.
 */
using GarsaTec.Models.LiteDB;
using LiteDB;
using NLog;

namespace GarsaTec.Services.Db;

/// <summary>
/// 作品一覧のサービス操作クラス。
/// </summary>
public class WorkService
{
    public readonly ILiteCollection<Work> Collection;

    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// シングルトンインスタンスを返します。
    /// </summary>
    public static WorkService GetInstance() => WorkServiceInstance.Value;


    private static readonly Lazy<WorkService> WorkServiceInstance = new(() =>
    {
        return new WorkService();
    });


    private WorkService() : this(LiteDbService.GetInstance().LiteDatabase) { }

    // for test
    internal WorkService(LiteDatabase liteDatabase)
    {
        Collection = liteDatabase.GetCollection<Work>("work");
        // Because the index is unique, LiteDB rejects upserting a Work whose WorkId already
        // belongs to another document.
        Collection.EnsureIndex(x => x.WorkId, true);
    }


    /// <summary>
    /// 構造体の全件取得を行う
    /// </summary>
    public IEnumerable<Work> GetAll()
    {
        return Collection.FindAll();
    }

    /// <summary>
    /// 構造体の保存（最新情報に更新）を行う
    /// </summary>
    public void Upsert(Work work)
    {
        Collection.Upsert(work);
    }

}
