/*
 * Binds the window-size store to the "mainWindowSize" key for the main window.
 */
namespace GarsaTec.Services.Kvs.WindowSize
{
    /// <summary>
    /// メインウィンドウのサイズ
    /// </summary>
    public class MainWindowSizeService : BaseWindowSizeService
    {
        public MainWindowSizeService() : base("mainWindowSize")
        {
        }
    }
}
