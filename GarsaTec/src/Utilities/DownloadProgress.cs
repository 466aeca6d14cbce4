/*
 * Maps each download progress state to its localized message from Resources.
 */
using GarsaTec.Properties;
namespace GarsaTec.Utilities;


public static class DownloadProgress
{
    public enum ProgressEnum {
        /// <summary>
        /// ダウンロード中
        /// </summary>
        Downloading,
        /// <summary>
        /// 解凍中
        /// </summary>
        Extracting,
        /// <summary>
        /// 一時中断中
        /// </summary>
        Pause,
    };

    /// <summary>
    /// An integer cast to ProgressEnum that matches none of the three members reaches the default
    /// arm and yields an empty string.
    /// </summary>
    public static string GetProgressMessage(ProgressEnum progressEnum) => progressEnum switch
    {
        ProgressEnum.Downloading => Resources.Downloading,
        ProgressEnum.Extracting => Resources.Extracting,
        ProgressEnum.Pause => Resources.Pause,
        _ => "",
    };
}
