/*
 * Filters messages the host sends back to the page in one window. Each send first checks the
 * page's current source with the supplied predicate. Inside a request scope, a send is also
 * dropped if the document generation has changed since the scope began. Callers call OnNewDocument
 * on each navigation and wrap request handling in BeginRequest, so the scope captures the
 * generation at entry. Because the scope lives in an AsyncLocal, responses posted later from that
 * flow, including awaited continuations, are compared with the live counter.
 */
using System;
using System.Threading;
using GarsaTec.Bridges.Dispatch.Hosts;
using GarsaTec.Utilities;

namespace GarsaTec.Services.WebView
{
    /// <summary>
    /// webview へ返すメッセージの送信口（<see cref="IBridgeResponder"/>）。
    ///
    /// 現在のページが信頼できる送信元のときだけ送信する。
    /// <see cref="BeginRequest"/> で開始した要求の応答は、要求後に文書が切り替わった
    /// （<see cref="OnNewDocument"/> が呼ばれた）場合は送信しない。
    /// </summary>
    public sealed class BridgeOutbound : IBridgeResponder
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Static, so one slot is shared by every instance. TryPost therefore checks the scope's
        /// Owner, and a scope opened on another window's outbound never affects sends here.
        /// </summary>
        private static readonly AsyncLocal<RequestScope> CurrentRequest = new();
        private readonly string _windowName;
        private readonly Func<string> _currentSource;
        private readonly Action<string> _post;
        private readonly Func<string, bool> _isTrustedSource;

        /// <summary>
        /// Starts at 0 and only grows. Example: BeginRequest records 3, a navigation bumps the
        /// counter to 4, and a response posted in that scope is then dropped.
        /// </summary>
        private long _documentGeneration;

        public BridgeOutbound(string windowName, Func<string> currentSource, Action<string> post, Func<string, bool> isTrustedSource)
        {
            _windowName = windowName;
            _currentSource = currentSource;
            _post = post;
            _isTrustedSource = isTrustedSource;
        }

        /// <summary>信頼判定に <see cref="WebMessageSourceGuard.IsTrustedUi"/> を使う。</summary>
        public static BridgeOutbound ForWindow(string windowName, Func<string> currentSource, Action<string> post)
            => new(windowName, currentSource, post, WebMessageSourceGuard.IsTrustedUi);

        /// <summary>
        /// 新しい文書が始まったときに呼ぶ。文書生成カウンターを進める。
        /// </summary>
        public void OnNewDocument() => Interlocked.Increment(ref _documentGeneration);

        /// <summary>
        /// 要求の開始時の文書生成カウンターを記録したスコープを開始する。
        /// </summary>
        public IDisposable BeginRequest()
        {
            // The snapshot is taken before the handler runs, so any OnNewDocument after this point
            // makes the scope stale.
            var scope = new RequestScope(this, Interlocked.Read(ref _documentGeneration));
            // This replaces any scope already set in this flow. Disposing the returned scope only
            // marks it inactive and does not restore an earlier value.
            CurrentRequest.Value = scope;
            return scope;
        }

        /// <summary>
        /// Interface entry point. The false result of a dropped send is discarded, so the dropped
        /// send shows up only in the info log.
        /// </summary>
        public void Post(string json) => TryPost(json);

        /// <summary>
        /// 送信する。現在のページが信頼できない場合、または要求の開始後に文書が
        /// 切り替わった場合は送信せず <c>false</c> を返す。
        /// </summary>
        public bool TryPost(string json)
        {
            // The source is read at send time, not request time. A page that has since left the
            // allowed origin fails here even when no scope is open.
            var source = _currentSource();
            if (!_isTrustedSource(source))
            {
                Logger.Info($"Dropped outbound message on {_windowName}: the current page is {WebMessageOrigin.Describe(source)}");
                return false;
            }
            // The generation test applies only to an undisposed scope from this flow that belongs
            // to this instance. Posts outside BeginRequest, or after Dispose, skip it.
            var scope = CurrentRequest.Value;
            if (scope != null && scope.IsActive && ReferenceEquals(scope.Owner, this)
                && scope.DocumentGeneration != Interlocked.Read(ref _documentGeneration))
            {
                Logger.Info($"Dropped outbound response on {_windowName}: the page changed after the request");
                return false;
            }
            // Reached only when both the source check and the generation check pass.
            _post(json);
            return true;
        }

        private sealed class RequestScope : IDisposable
        {
            /// <summary>
            /// Volatile, so a Dispose on one thread is seen by a TryPost reading IsActive on
            /// another.
            /// </summary>
            private volatile bool _isActive;

            public RequestScope(BridgeOutbound owner, long documentGeneration)
            {
                Owner = owner;
                DocumentGeneration = documentGeneration;
                _isActive = true;
            }

            public BridgeOutbound Owner { get; }
            public long DocumentGeneration { get; }
            public bool IsActive => _isActive;

            public void Dispose() => _isActive = false;
        }
    }
}
