using GarsaTec.Repositories;

namespace GarsaTec.Services.Kvs
{
    /// <summary>
    /// SID情報KVSサービス
    /// </summary>
    public class SidService : BaseKvsService
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SidService() : base("sid", true) { }
    }
}
