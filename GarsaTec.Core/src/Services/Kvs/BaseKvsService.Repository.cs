using GarsaTec.Repositories;

namespace GarsaTec.Services.Kvs
{
    public abstract partial class BaseKvsService
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="key">KVSキー</param>
        /// <param name="secret">秘密値(認証情報)なら true: 暗号化して secrets.xml に保存する</param>
        protected BaseKvsService(string key, bool secret)
            : this(key, secret ? new SecretRepository() : new KeyValueRepository())
        {
        }
    }
}
