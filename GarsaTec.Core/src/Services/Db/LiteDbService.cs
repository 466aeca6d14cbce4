/*
 * Keeps one LiteDatabase for the whole process, created lazily on the first GetInstance call and
 * shared by the collection services. Outside tests, the connection string comes from
 * InstallPathService using the database file name.
 */
using GarsaTec.Services.AppSettings;
using LiteDB;
using NLog;

namespace GarsaTec.Services.Db;

/// <summary>
/// LiteDBの操作クラス
/// </summary>
public sealed class LiteDbService
{
    public readonly LiteDatabase LiteDatabase;

    /// <summary>
    /// This file name is passed to InstallPathService, and the path it returns is used as the
    /// LiteDatabase connection string.
    /// </summary>
    private const string _databasePath = "evnelin.db";

    /// <summary>
    /// LiteDbServiceのインスタンスを取得するスタティックメソッド
    /// </summary>
    public static LiteDbService GetInstance() => _liteDbService.Value;

    private LiteDbService() : this(InstallPathService.GetApplicationDataDirectoryPath(_databasePath)) { }

    // for test
    internal LiteDbService(string connectionString)
    {
        LiteDatabase = new(connectionString);
    }

    private static readonly Lazy<LiteDbService> _liteDbService = new(() =>
    {
        return new LiteDbService();
    });
}
