/*
 * Binds the window-size store to the "downloadWindowSize" key for the download window.
 */
namespace GarsaTec.Services.Kvs.WindowSize
{
    /// <summary>
    /// ダウンロードウィンドウのサイズ
    /// </summary>
    public class DownloadWindowSizeService : BaseWindowSizeService
    {
        public DownloadWindowSizeService() : base("downloadWindowSize")
        {
        }
    }
}
