using System.Net.Http;

namespace GarsaTec.Services.Http
{
    /// <summary>
    /// 宛先の規則に合わず送信を止めたことを表す例外
    /// </summary>
    public sealed partial class BlockedDestinationException : HttpRequestException
    {
        /// <summary>
        /// 規則の名称
        /// </summary>
        public string PolicyName { get; }

        /// <summary>
        /// 止めた宛先のホスト
        /// </summary>
        public string Host { get; }
    }
}
