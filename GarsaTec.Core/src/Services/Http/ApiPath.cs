using System;

namespace GarsaTec.Services.Http
{
    /// <summary>
    /// API の相対パスの共通検査
    /// </summary>
    /// <remarks>
    /// 絶対 URL・二重スラッシュ・バックスラッシュを含むものは相対パスではないため入らない
    /// </remarks>
    public static class ApiPath
    {
        /// <summary>
        /// 相対パスを <see cref="Uri"/> へ変換する。絶対 URL や不正な形式なら <see cref="ArgumentException"/>
        /// </summary>
        public static Uri Relative(string path)
        {
            // A leading "//" would pass TryCreate as relative yet carries a host, so it is
            // rejected first; backslashes are rejected as well.
            if (string.IsNullOrEmpty(path)
                || path.StartsWith("//", StringComparison.Ordinal)
                || path.Contains('\\')
                || !Uri.TryCreate(path, UriKind.Relative, out Uri? relative))
            {
                throw new ArgumentException("API のパスは相対パスで指定してください", nameof(path));
            }
            return relative;
        }
    }
}
