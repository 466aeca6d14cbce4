/*
 * Builds the message from the rule name and the blocked host, and also keeps both in PolicyName
 * and Host so they can be read without parsing the text.
 */
namespace GarsaTec.Services.Http
{
    public sealed partial class BlockedDestinationException
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="policyName">規則の名称</param>
        /// <param name="host">止めた宛先のホスト</param>
        public BlockedDestinationException(string policyName, string host)
            : base($"宛先の規則 {policyName} に合わないため送信を止めました: {host}")
        {
            PolicyName = policyName;
            Host = host;
        }
    }
}
