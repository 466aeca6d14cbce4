using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

namespace GarsaTec.Services.Update
{
    /// <summary>
    /// 更新情報 API が名指す版の読み方と、その版へ更新してよいかの判定
    /// </summary>
    /// <remarks>
    /// 取得経路が正規のメタデータであること、インストーラーの版が要求した版であることを、
    /// 置換や起動の前に確認する
    /// </remarks>
    public static partial class UpdateVersionPolicy
    {
        /// <summary>
        /// 更新情報 API がとりうる版の形
        /// </summary>
        [GeneratedRegex(@"^[0-9]{1,9}\.[0-9]{1,9}\.[0-9]{1,9}(\.[0-9]{1,9})?$", RegexOptions.CultureInvariant)]
        private static partial Regex VersionRegex();

        /// <summary>
        /// 広告された版をそのまま読む。数値の形でないものは null
        /// </summary>
        /// <param name="text">版の文字列</param>
        /// <returns>読めた版。読めなければ null</returns>
        public static System.Version? Parse(string? text)
        {
            // Accepts three or four dot-separated groups of one to nine digits; "v1.2.3", "1.2" or
            // "1.2.3.4.5" yield null.
            if (string.IsNullOrEmpty(text) || !VersionRegex().IsMatch(text))
            {
                return null;
            }

            string[] parts = text.Split('.');
            return new System.Version(
                int.Parse(parts[0], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture),
                int.Parse(parts[1], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture),
                int.Parse(parts[2], System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Revision を除いた3成分の版
        /// </summary>
        private static System.Version Normalize(System.Version version) =>
            new(version.Major, version.Minor, System.Math.Max(version.Build, 0));

        /// <summary>
        /// 候補の版が現在の版より新しいか
        /// </summary>
        /// <param name="candidate">広告された更新先の版</param>
        /// <param name="current">稼働中の版</param>
        public static bool IsNewer(System.Version candidate, System.Version current) =>
            Normalize(candidate) > Normalize(current);

        /// <summary>
        /// 広告された版が現在の版より新しいか。読めない版は false
        /// </summary>
        public static bool HasNewerVersion(string? advertised, System.Version current) =>
            Parse(advertised) is { } target && IsNewer(target, current);

        /// <summary>
        /// 取得物が広告された版と一致し、かつ現在の版より新しい
        /// </summary>
        /// <param name="current">稼働中の版</param>
        /// <param name="advertised">更新情報 API が名指す版</param>
        /// <param name="installer">取得物から読んだ版</param>
        public static bool IsAcceptableInstaller(System.Version current, System.Version? advertised, System.Version? installer) =>
            advertised != null && installer != null && IsNewer(installer, current) &&
            Normalize(installer) == Normalize(advertised);

        /// <summary>
        /// ファイルに記録された版を読む。版を持たないファイルと読めないファイルは null
        /// </summary>
        public static System.Version? ReadFileVersion(string path)
        {
            // Only I/O, access and argument failures are mapped to null; a missing file surfaces
            // as FileNotFoundException, which is an IOException.
            try
            {
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(path);
                // A 0.0.0 file version counts as no version, so IsAcceptableInstaller rejects such
                // a file.
                if (info.FileMajorPart == 0 && info.FileMinorPart == 0 && info.FileBuildPart == 0)
                {
                    return null;
                }

                // The file's private part is not read, in keeping with the three-part comparison.
                return new System.Version(info.FileMajorPart, info.FileMinorPart, info.FileBuildPart);
            }
            catch (Exception ex) when (ex is System.IO.IOException or System.UnauthorizedAccessException or System.ArgumentException)
            {
                // ファイルが消えている・読めない・PE ではない
                return null;
            }
        }

        /// <summary>
        /// 稼働中の版（3成分）
        /// </summary>
        public static System.Version CurrentVersion { get; } =
            Normalize(typeof(UpdateVersionPolicy).Assembly.GetName().Version!);
    }
}
