using System;
using System.Diagnostics.CodeAnalysis;
using GarsaTec.Constants;

namespace GarsaTec.Utilities;

/// <summary>
/// 言語コード(<see cref="LanguageEnum.LanguageEvnelinEnum"/> の名前。例: ja_JP)を検証する。
/// </summary>
public static class LanguageCodeValidator
{
    /// <summary>既知の言語コードと完全に一致するか(数値・大文字小文字違いは不可)。</summary>
    public static bool IsValid([NotNullWhen(true)] string? code) =>
        code is not null && Enum.IsDefined(typeof(LanguageEnum.LanguageEvnelinEnum), code);

    /// <summary>言語コードを変換する。不正な値は ja_JP。</summary>
    public static LanguageEnum.LanguageEvnelinEnum ParseOrDefault(string? code) =>
        IsValid(code)
            ? Enum.Parse<LanguageEnum.LanguageEvnelinEnum>(code)
            : LanguageEnum.LanguageEvnelinEnum.ja_JP;
}
