/*
 * Maps each supported language value to code strings and a native display name through four switch
 * methods, each taking a LanguageEvnelinEnum and returning a string. GetLoginCode and
 * GetDisplayName cover all fourteen values. ConvertResourceCode and GetLocaleCode cover only five
 * and send the rest to Japanese codes. A value outside the enum gets a Japanese code from the
 * three code methods and 不明 from GetDisplayName.
 */
namespace GarsaTec.Constants;

public class LanguageEnum
{
    /// <summary>
    /// The order fixes the underlying integers, starting at 0 for ja_JP, so reordering members
    /// changes their numeric values.
    /// </summary>
    public enum LanguageEvnelinEnum
    {
        ja_JP,
        en_US,
        zh_CN,
        zh_TW,
        ko_KR,
        es_ES,
        de_DE,
        fr_FR,
        id_ID,
        it_IT,
        pt_BR,
        sv_SE,
        th_TH,
        vi_VN
    }

    /// <summary>
    /// Windowsのリソースの分類で使用する言語コードを変換します。
    /// </summary>
    public static string ConvertResourceCode(LanguageEvnelinEnum evnelinEnum)
    {
        // Only five languages have a resource code. es_ES through vi_VN fall to the default and
        // get ja-JP, as does a cast value outside the enum.
        switch (evnelinEnum)
        {
            case LanguageEvnelinEnum.ja_JP:
                return "ja-JP";
            case LanguageEvnelinEnum.en_US:
                return "en-US";
            case LanguageEvnelinEnum.zh_CN:
                // The Chinese codes carry a script subtag, hans for Simplified and hant for
                // Traditional, so zh_CN gives zh-hans-CN and zh_TW gives zh-hant-TW.
                return "zh-hans-CN";
            case LanguageEvnelinEnum.zh_TW:
                return "zh-hant-TW";
            case LanguageEvnelinEnum.ko_KR:
                return "ko-KR";
            default:
                return "ja-JP";
        }
    }

    /// <summary>
    /// Returns lower-case language-region codes joined by a hyphen, so zh_TW becomes zh-tw. As in
    /// ConvertResourceCode, only five values are mapped and the rest fall back to ja-jp.
    /// </summary>
    public static string GetLocaleCode(LanguageEvnelinEnum evnelinEnum)
    {
        switch (evnelinEnum)
        {
            case LanguageEvnelinEnum.ja_JP:
                return "ja-jp";
            case LanguageEvnelinEnum.en_US:
                return "en-us";
            case LanguageEvnelinEnum.zh_CN:
                return "zh-cn";
            case LanguageEvnelinEnum.zh_TW:
                return "zh-tw";
            case LanguageEvnelinEnum.ko_KR:
                return "ko-kr";
            default:
                return "ja-jp";
        }
    }

    /// <summary>
    /// Returns a bare language code for every enum value. Chinese keeps its script subtag (zh-hans,
    /// zh-hant) so the two variants stay distinct, and pt_BR gives plain pt with the region
    /// dropped.
    /// </summary>
    public static string GetLoginCode(LanguageEvnelinEnum evnelinEnum)
    {
        switch (evnelinEnum)
        {
            case LanguageEvnelinEnum.ja_JP:
                return "ja";
            case LanguageEvnelinEnum.en_US:
                return "en";
            case LanguageEvnelinEnum.zh_CN:
                return "zh-hans";
            case LanguageEvnelinEnum.zh_TW:
                return "zh-hant";
            case LanguageEvnelinEnum.ko_KR:
                return "ko";
            case LanguageEvnelinEnum.es_ES:
                return "es";
            case LanguageEvnelinEnum.de_DE:
                return "de";
            case LanguageEvnelinEnum.fr_FR:
                return "fr";
            case LanguageEvnelinEnum.id_ID:
                return "id";
            case LanguageEvnelinEnum.it_IT:
                return "it";
            case LanguageEvnelinEnum.pt_BR:
                return "pt";
            case LanguageEvnelinEnum.sv_SE:
                return "sv";
            case LanguageEvnelinEnum.th_TH:
                return "th";
            case LanguageEvnelinEnum.vi_VN:
                return "vi";
            // Reached only by a value outside the fourteen members; for example,
            // (LanguageEvnelinEnum)99 gets ja.
            default:
                return "ja";
        }
    }

    /// <summary>
    /// <see cref="LanguageEvnelinEnum"/> に対応する表示名を現地語で返します。
    /// </summary>
    public static string GetDisplayName(LanguageEvnelinEnum evnelinEnum)
    {
        // Each name is written in its own language and script; for example, ko_KR gives 한국어 and
        // th_TH gives ภาษาไทย.
        switch (evnelinEnum)
        {
            case LanguageEvnelinEnum.ja_JP:
                return "日本語";
            case LanguageEvnelinEnum.en_US:
                return "English";
            case LanguageEvnelinEnum.zh_CN:
                return "簡体中文";
            case LanguageEvnelinEnum.zh_TW:
                return "繁體中文";
            case LanguageEvnelinEnum.ko_KR:
                return "한국어";
            case LanguageEvnelinEnum.es_ES:
                return "Español";
            case LanguageEvnelinEnum.de_DE:
                return "Deutsch";
            case LanguageEvnelinEnum.fr_FR:
                return "Français";
            case LanguageEvnelinEnum.id_ID:
                return "Bahasa Indonesia";
            case LanguageEvnelinEnum.it_IT:
                return "Italiano";
            case LanguageEvnelinEnum.pt_BR:
                return "Português";
            case LanguageEvnelinEnum.sv_SE:
                return "Svenska";
            case LanguageEvnelinEnum.th_TH:
                return "ภาษาไทย";
            case LanguageEvnelinEnum.vi_VN:
                return "Tiếng Việt";
            default:
                // Values outside the enum get 不明 here rather than a Japanese fallback, unlike the
                // three code methods.
                return "不明";
        }
    }
}
