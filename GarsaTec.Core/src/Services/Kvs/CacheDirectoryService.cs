using GarsaTec.Repositories;

namespace GarsaTec.Services.Kvs
{
    /// <summary>
    /// キャッシュディレクトリ情報KVSサービス
    /// </summary>
    public class CacheDirectoryService : BaseKvsService
    {
        /// <summary>
        /// The production default, placed outside the installation directory when requested.
        /// </summary>
        public static string DefaultPath =>
            AppSettings.InstallPathService.GetLocalApplicationDataDirectoryPath("DownloadCache");

        /// <summary>
        /// The original installation-local default.
        /// </summary>
        public static string LegacyDefaultPath =>
            System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "DownloadCache");

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CacheDirectoryService() : base("cacheDirectory", false) { }

        /// <summary>
        /// Test constructor with a custom repository.
        /// </summary>
        internal CacheDirectoryService(IKeyValueRepository repository) : base("cacheDirectory", repository) { }

        /// <summary>
        /// キャッシュディレクトリパスを取得
        /// </summary>
        /// <returns>キャッシュディレクトリパス</returns>
        public override string? Get()
        {
            string? cacheDirectoryPath = base.Get();
            // An empty stored value counts as unset, so both null and an empty string fall back to
            // DefaultPath; LegacyDefaultPath is never returned here.
            if (!string.IsNullOrEmpty(cacheDirectoryPath))
            {
                return cacheDirectoryPath;
            }
            // DefaultPath is computed on each call and is not written back to the store.
            return DefaultPath;
        }
    }
}
