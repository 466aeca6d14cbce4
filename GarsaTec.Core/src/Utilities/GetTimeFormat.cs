using System;

namespace GarsaTec.Utilities
{
    /// <summary>
    /// 秒数を時間の表記にする。
    /// </summary>
    public static class GetTimeFormat
    {
        /// <summary>
        /// 秒数を切り上げて <c>h:mm:ss</c> にする。
        /// </summary>
        public static string Execute(double seconds)
        {
            var time = TimeSpan.FromSeconds(Math.Ceiling(seconds));
            return $"{(int)time.TotalHours}:{time:mm\\:ss}";
        }
    }
}
