using GarsaTec.Repositories;

namespace GarsaTec.Services.Kvs
{
    /// <summary>
    /// 顧客ID情報KVSサービス
    /// </summary>
    public class CustomerIdService : BaseKvsService
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CustomerIdService() : base("customerId", true) { }

        /// <summary>
        /// Test constructor with a custom repository.
        /// </summary>
        internal CustomerIdService(IKeyValueRepository repository) : base("customerId", repository) { }
    }
}
