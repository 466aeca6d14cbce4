/*
 * Reads the language setting and replaces any unknown stored code with ja_JP, while an absent or
 * empty value is returned as is for callers to handle.
 */
using GarsaTec.Constants;
using GarsaTec.Repositories;
using GarsaTec.Utilities;

namespace GarsaTec.Services.Kvs
{
    /// <summary>
    /// 言語設定情報KVSサービス
    /// </summary>
    public class LanguageService : BaseKvsService
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public LanguageService() : base("language", false) { }

        /// <summary>
        /// Test constructor with a custom repository.
        /// </summary>
        internal LanguageService(IKeyValueRepository repository) : base("language", repository) { }

        /// <summary>
        /// 言語設定情報を取得（未知値はなかったことにしてデフォルトを返す）
        /// </summary>
        /// <returns>言語設定情報（DB値がDLsite言語コードと一致ならそれ、空ならnull、未知値はデフォルト）</returns>
        public override string? Get()
        {
            string? value = base.Get();
            // Example: a stored "xx" becomes ja_JP; null or "" passes through unchanged.
            if (string.IsNullOrEmpty(value) || LanguageCodeValidator.IsValid(value))
            {
                return value;
            }
            return LanguageEnum.LanguageEvnelinEnum.ja_JP.ToString();
        }

        /// <summary>
        /// 言語設定情報を取得
        /// </summary>
        /// <returns>言語設定情報</returns>
        public LanguageEnum.LanguageEvnelinEnum GetLocale()
        {
            // ParseOrDefault receives either a valid code or a null or empty value, because Get
            // has already replaced unknown codes.
            return LanguageCodeValidator.ParseOrDefault(Get());
        }
    }
}
