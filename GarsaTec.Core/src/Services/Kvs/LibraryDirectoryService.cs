using GarsaTec.Repositories;

namespace GarsaTec.Services.Kvs
{
    /// <summary>
    /// ライブラリディレクトリ情報KVSサービス
    /// </summary>
    public class LibraryDirectoryService : BaseKvsService
    {
        /// <summary>
        /// The production default, placed outside the installation directory when requested.
        /// </summary>
        public static string DefaultPath =>
            AppSettings.InstallPathService.GetLocalApplicationDataDirectoryPath("Library");

        /// <summary>
        /// The original installation-local default.
        /// </summary>
        public static string LegacyDefaultPath =>
            System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Library");

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LibraryDirectoryService() : base("libraryDirectory", false) { }

        /// <summary>
        /// Test constructor with a custom repository.
        /// </summary>
        internal LibraryDirectoryService(IKeyValueRepository repository) : base("libraryDirectory", repository) { }

        /// <summary>
        /// ライブラリディレクトリパスを取得
        /// </summary>
        /// <returns>ライブラリディレクトリパス</returns>
        public override string? Get()
        {
            string? libraryDirectoryPath = base.Get();
            // An empty stored value counts as unset, so both null and an empty string fall back to
            // DefaultPath; LegacyDefaultPath is never returned here.
            if (!string.IsNullOrEmpty(libraryDirectoryPath))
            {
                return libraryDirectoryPath;
            }
            // DefaultPath is computed on each call and is not written back to the store.
            return DefaultPath;
        }
    }
}
