/*
 * Clears WebView2 debugging environment variables in non-debug builds and reports which ones it
 * cleared. Remove takes lookup and delete as delegates, so the decision does not depend on the
 * real environment. RemoveFromProcess binds them to Environment for the current process.
 */
using System;
using System.Collections.Generic;

namespace GarsaTec.Utilities
{
    /// <summary>
    /// WebView2 にデバッグポートやデバッグ用のパイプを開かせる環境変数を
    /// WebView2 が最初に起動される前に消す。
    /// </summary>
    internal static class WebViewDebugEnvironment
    {
        /// <summary>追加のブラウザ引数と、デバッグ用のパイプモードでの起動。</summary>
        public static IReadOnlyList<string> DebuggingVariables { get; } = new[]
        {
            "WEBVIEW2_ADDITIONAL_BROWSER_ARGUMENTS",
            "WEBVIEW2_PIPE_FOR_SCRIPT_DEBUGGER",
        };

        /// <summary>
        /// <paramref name="isDebugBuild"/> でなければ見つかった変数を
        /// <paramref name="remove"/> 経由で消し、消した名前を返す。
        /// </summary>
        public static IReadOnlyList<string> Remove(bool isDebugBuild, Func<string, string> get, Action<string> remove)
        {
            // Debug builds keep every variable and report none.
            if (isDebugBuild)
            {
                return Array.Empty<string>();
            }

            var removed = new List<string>();
            foreach (var variable in DebuggingVariables)
            {
                // A variable counts as present when get returns non-null. Only present variables
                // are removed and listed, in DebuggingVariables order.
                if (get(variable) != null)
                {
                    remove(variable);
                    removed.Add(variable);
                }
            }
            return removed;
        }

        /// <summary>本番プロセスで使う既定の動作。</summary>
        public static IReadOnlyList<string> RemoveFromProcess()
        {
            // Passing null to SetEnvironmentVariable deletes the variable from this process's
            // environment.
            return Remove(
                false,
                Environment.GetEnvironmentVariable,
                name => Environment.SetEnvironmentVariable(name, null));
        }
    }
}
