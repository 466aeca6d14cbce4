/*
 * A base for settings services that each bind one fixed key to a key-value repository and read,
 * write, defer or delete that key's value through it. Derived classes choose the key and may
 * override Get or Delete to add defaults or checks.
 */
using System.Threading;
using GarsaTec.Repositories;

namespace GarsaTec.Services.Kvs
{
    /// <summary>
    /// KVSサービスのベースクラス
    /// </summary>
    public abstract partial class BaseKvsService(string key, IKeyValueRepository repository)
    {
        /// <summary>
        /// KVSリポジトリ
        /// </summary>
        private readonly IKeyValueRepository _repository = repository;

        /// <summary>
        /// KVSキー
        /// </summary>
        private string _key = key;

        /// <summary>
        /// キーの値を取得
        /// </summary>
        /// <returns>値</returns>
        public virtual string? Get()
        {
            // The repository's success flag is dropped, so callers cannot tell a missing key from
            // a stored null; TryGet gives that distinction.
            _repository.TryGetValue(_key, out string? value);
            return value;
        }

        /// <summary>
        /// キーの値を取得（オプショナル）
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>存在すればtrue</returns>
        public bool TryGet(out string? value)
        {
            return _repository.TryGetValue(_key, out value);
        }

        /// <summary>
        /// キーの値を取得（リトライ付き、DB一瞬開きっぱなし対策）
        /// </summary>
        /// <param name="value">値</param>
        /// <param name="attempts">試行回数（デフォルト3）</param>
        /// <param name="delayMs">リトライ間隔ミリ秒（デフォルト500ms = 最大1.5秒待機）</param>
        /// <returns>存在すればtrue</returns>
        public bool TryGetWithRetry(out string? value, int attempts = 3, int delayMs = 500)
        {
            // Trace with the defaults: try, sleep 500 ms, try, sleep 500 ms, try, then fail, so
            // there are at most two sleeps. With attempts of 1 or less, it still tries once and
            // never sleeps.
            for (int i = 1; ; i++)
            {
                if (_repository.TryGetValue(_key, out value))
                {
                    return true;
                }
                if (i >= attempts)
                {
                    // Reset to null so a failed read never hands back whatever the last attempt
                    // left in the out parameter.
                    value = null;
                    return false;
                }
                // Blocks the calling thread for the whole delay.
                Thread.Sleep(delayMs);
            }
        }

        /// <summary>
        /// キーの値を設定
        /// </summary>
        /// <param name="value">値</param>
        /// <returns>true:成功する false:失敗</returns>
        public bool Set(string value)
        {
            return _repository.SetValue(_key, value);
        }

        /// <summary>
        /// キーの値を次回以降の設定読込時まで保留する。
        /// </summary>
        protected void SetDeferred(string value)
        {
            _repository.SetValueDeferred(_key, value);
        }

        /// <summary>
        /// キーの値を削除
        /// </summary>
        public virtual void Delete()
        {
            _repository.DeleteValue(_key);
        }
    }
}
