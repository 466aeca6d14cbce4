/*
 * Checks work IDs against a culture-invariant generated regex. IsValid reports the result, and
 * EnsureValid throws on failure or returns the input unchanged.
 */
using System;
using System.Text.RegularExpressions;

namespace GarsaTec.Utilities
{
    /// <summary>
    /// 作品IDの形式を検証する。
    /// </summary>
    public static partial class WorkIdValidator
    {
        /// <summary>
        /// \A and \z anchor the whole string, and suffixes may repeat. RJ123456_trial_mov passes.
        /// RJ12345 (five digits) and RJ123456_trial_ana_mov_trial (four suffixes) fail.
        /// </summary>
        [GeneratedRegex(@"\A[RVB][JE][0-9]{6,10}(?:_(?:trial|ana|mov)){0,3}\z", RegexOptions.CultureInvariant)]
        private static partial Regex WorkIdRegex();

        /// <summary>
        /// <c>RJ</c>/<c>VJ</c>/<c>BJ</c>/<c>RE</c>/<c>VE</c>/<c>BE</c>で始まり数字が続き、
        /// <c>_trial</c>・<c>_ana</c>・<c>_mov</c>の接尾辞が三つまで付く形式か。
        /// </summary>
        public static bool IsValid(string workId)
        {
            // A null ID returns false instead of reaching IsMatch.
            return workId != null && WorkIdRegex().IsMatch(workId);
        }

        /// <summary>
        /// 不正な作品IDは例外にする。
        /// </summary>
        public static string EnsureValid(string workId)
        {
            if (!IsValid(workId))
            {
                // Null and malformed IDs both throw ArgumentException with workId as the parameter
                // name.
                throw new ArgumentException("invalid workId", nameof(workId));
            }
            return workId;
        }
    }
}
