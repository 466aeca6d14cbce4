using GarsaTec.Repositories;

namespace GarsaTec.Services.Kvs
{
    /// <summary>
    /// ログイン情報KVSサービス
    /// </summary>
    public class LoginIdService : BaseKvsService
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LoginIdService() : base("loginId", true) { }
    }
}
