/*
 * Fetches update targets from the check-update API and keeps those matching this process's
 * platform and architecture, fetching a release note for each where one is allowed. It returns the
 * first matching target whose advertised version is newer than the running version; otherwise it
 * returns a result with no update. A null target list becomes empty and so yields the no-update
 * result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NLog;
using GarsaTec.Models;
using GarsaTec.Models.ApiResponses;
using GarsaTec.Services.Api;
using GarsaTec.Services.Http;

namespace GarsaTec.Services.Update
{
    /// <summary>
    /// 更新情報の取得に関するサービス
    /// </summary>
    public class UpdateService
    {
        /// <summary>
        /// ログ
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// サービスの呼び出しに必要な情報を取得する
        /// </summary>
        /// <returns>更新対象情報のリスト</returns>
        public async Task<List<UpdateTarget>> GetUpdateTargets()
        {
            return await ApiClients.Get<ICheckUpdateService>().Execute() ?? new List<UpdateTarget>();
        }

        /// <summary>
        /// リリースノートを取得する
        /// </summary>
        /// <param name="uri">Uri</param>
        /// <returns>リリースノート</returns>
        public async Task<string?> GetReleaseNote(System.Uri uri)
        {
            return await ApiClients.Get<IReleaseNoteService>().Execute(uri);
        }

        /// <summary>
        /// 更新情報の確認
        /// </summary>
        /// <returns>最新バージョン情報</returns>
        public async Task<UpdateVersionInfo> CheckUpdate()
        {
            // 更新対象情報の取得
            List<UpdateTarget> updateTargets = await GetUpdateTargets();

            // 閲覧している環境のOS・アーキテクチャ情報の取得
            string platform = System.Environment.OSVersion.Platform.ToString();
            // Environment.OSVersion.Platform reports "Win32NT" on Windows, which is mapped to
            // "win32" to match target entries; other platforms keep their enum name.
            if (platform == "Win32NT")
            {
                platform = "win32";
            }
            // Based on the running process's pointer size: 8 bytes gives "x64", otherwise "ia32".
            string architecture = System.IntPtr.Size == 8 ? "x64" : "ia32";

            // 現在の版
            System.Version nowVersion = UpdateVersionPolicy.CurrentVersion;

            // 最新版確認
            string? releaseNote = null;
            // Targets are visited in list order. Each matching target's release note replaces the
            // previous one, so the no-update result carries the last note fetched.
            foreach (UpdateTarget target in updateTargets)
            {
                // 環境情報（OS・アーキテクチャ）比較
                if (target.Platform == platform && target.Architecture == architecture)
                {
                    // リリースノートURLが存在する場合は取得
                    if (target.UpdateInfo.ReleaseNoteUrl != null)
                    {
                        // The validator returns null for a URL it does not accept, and no request
                        // is made for it.
                        if (UpdatePackageValidator.GetReleaseNoteUri(target.UpdateInfo.ReleaseNoteUrl) is System.Uri releaseNoteUri)
                        {
                            releaseNote = await GetReleaseNote(releaseNoteUri);
                        }
                        else
                        {
                            Logger.Warn("許可されていないリリースノート URL のため取得しません");
                        }
                    }

                    // 広告された版を数値で比べる。数値で表せない版は更新として提示しない
                    if (UpdateVersionPolicy.Parse(target.UpdateInfo.Version) == null)
                    {
                        // An unreadable version is logged, and the loop moves on to the next
                        // target.
                        Logger.Warn("Update: 更新 API の版が読めないため更新しません");
                    }
                    else if (UpdateVersionPolicy.HasNewerVersion(target.UpdateInfo.Version, nowVersion) && target.UpdateInfo.Url != null)
                    {
                        // Returned for the first matching target with a newer version and a
                        // non-null URL; later targets are not examined.
                        return new UpdateVersionInfo
                        {
                            HasUpdate = true,
                            ReleaseNote = releaseNote,
                            UpdateUrl = target.UpdateInfo.Url,
                            Version = target.UpdateInfo.Version,
                            Etag = target.UpdateInfo.ETag,
                            Sha256 = target.UpdateInfo.Sha256,
                            Size = target.UpdateInfo.Size,
                        };
                    }
                }
            }

            // 最新版の場合
            return new UpdateVersionInfo { HasUpdate = false, ReleaseNote = releaseNote };
        }
    }
}
