/*
 * Uppercases the first character with the current culture and keeps the rest; an empty string is
 * returned as is.
 */
using System;

namespace GarsaTec.Utilities;

public static class Capitalize
{
    /// <summary>
    ///     引数で受け取った文字列の最初の1文字を大文字にする
    /// </summary>
    /// <param name="word">文字列データ</param>
    public static string Execute(string word)
    {
        string capWord;

        if (word == "")
        {
            capWord = word;
        }
        else
        {
            // １文字目を大文字にして、残りの文字をつなげる。
            capWord = string.Concat(word[0].ToString().ToUpper(), word.AsSpan(1));
        }

        return capWord;
    }
}
