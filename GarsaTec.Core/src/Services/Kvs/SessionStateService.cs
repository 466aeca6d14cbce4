using GarsaTec.Repositories;

namespace GarsaTec.Services.Kvs
{
    /// <summary>
    /// セッション状態KVSサービス
    /// </summary>
    public class SessionStateService : BaseKvsService
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SessionStateService() : base("session_state", false) { }
    }
}
