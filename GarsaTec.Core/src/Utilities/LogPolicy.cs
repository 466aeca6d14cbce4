/*
 * Configures NLog to write nest.log in the same log folder that LaunchFailure reports, and strips
 * the query and fragment from URLs before they are logged. Apply replaces any existing NLog
 * configuration with a single file rule.
 */
using System;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;
using GarsaTec.Services.AppSettings;

namespace GarsaTec.Utilities
{
    /// <summary>
    /// アプリのログの設定と、ログに残す URL の伏せ方。
    /// </summary>
    public static class LogPolicy
    {
        /// <summary>
        /// ログフォルダへのファイル出力を設定する。Debug ビルドは Debug 以上、それ以外は Info 以上。
        /// </summary>
        public static void Apply(bool isDebug)
        {
            // The data-directory override variable is used only when it holds a fully qualified
            // path; see LaunchFailure.LogDirectory.
            var directory = LaunchFailure.LogDirectory(
                Environment.GetEnvironmentVariable(InstallPathService.DataDirectoryOverrideVariable),
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
            var file = new FileTarget("file") { FileName = Path.Combine(directory, "nest.log") };
            var configuration = new LoggingConfiguration();
            configuration.AddRule(isDebug ? LogLevel.Debug : LogLevel.Info, LogLevel.Fatal, file);
            LogManager.Configuration = configuration;
        }

        /// <summary>
        /// クエリとフラグメント(トークンなど)を落とした URL。
        /// </summary>
        public static string RedactUrl(string url)
        {
            var end = url.IndexOfAny(['?', '#']);
            // Cuts at the first ? or #, e.g. "a/b?t=1#f" gives "a/b". A URL without either comes
            // back unchanged.
            return end < 0 ? url : url[..end];
        }
    }
}
