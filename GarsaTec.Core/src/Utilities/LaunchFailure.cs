/*
 * Builds the message shown when startup fails and finds the log folder it points to. LogPolicy
 * uses the same LogDirectory, so the message names the folder the file log writes to.
 */
using System.IO;

namespace GarsaTec.Utilities
{
    /// <summary>
    /// 起動に失敗した時に出す文言と、案内するログの場所。
    /// </summary>
    public static class LaunchFailure
    {
        /// <summary>文言を読めない時の、日本語と英語を並べた固定の文言。</summary>
        private const string FallbackMessage = "起動に失敗しました。\nFailed to launch.";

        /// <summary>
        /// ログの置き場。E2E のデータディレクトリ(絶対パスのみ)があればその下、無ければアプリケーションデータの下。
        /// </summary>
        public static string LogDirectory(string? e2eDataDirectory, string applicationData)
        {
            // A blank or relative override is ignored and the folder under applicationData is used
            // instead.
            var dataDirectory = !string.IsNullOrWhiteSpace(e2eDataDirectory) && Path.IsPathFullyQualified(e2eDataDirectory)
                ? Path.GetFullPath(e2eDataDirectory)
                : Path.Combine(applicationData, "EvneLinNest");
            return Path.Combine(dataDirectory, "Logs");
        }

        /// <summary>
        /// 失敗の文言にログの場所を添える。文言が無ければ固定の文言を使う。
        /// </summary>
        public static string BuildMessage(string? localizedMessage, string logDirectory)
        {
            var message = string.IsNullOrWhiteSpace(localizedMessage) ? FallbackMessage : localizedMessage;
            // A blank line separates the message from the log path.
            return $"{message}\n\n{logDirectory}";
        }
    }
}
