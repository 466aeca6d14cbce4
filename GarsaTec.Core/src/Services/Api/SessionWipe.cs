/*
 * Runs a remote logout within a time limit, then always removes local credentials. Returns whether
 * the remote step finished without error or timeout.
 */
namespace GarsaTec.Services.Api;

/// <summary>
/// EvneLin のログアウトを試行してからローカルの認証情報を削除する手順本体
/// </summary>
public static class SessionWipe
{
    /// <summary>ログアウト API の完了を待つ最大時間。通信不能時もアプリを終了可能にする</summary>
    public static readonly TimeSpan DefaultLogoutTimeout = TimeSpan.FromSeconds(10);

    /// <summary>
    /// ログアウトを試行 → 完了/失敗を問わず必ずローカル削除 → 成否を返す
    /// </summary>
    public static async Task<bool> LogoutThenDeleteAsync(
        Func<Task> logout,
        Action deleteLocal,
        TimeSpan timeout,
        Action<Exception> onLogoutError)
    {
        var remoteOk = true;
        try
        {
            // タイムアウト時は残置タスクを待たず抜ける
            await logout().WaitAsync(timeout);
        }
        catch (Exception e)
        {
            // A timeout arrives here as a TimeoutException from WaitAsync, so it is reported
            // through the callback like any other logout failure.
            remoteOk = false;
            onLogoutError(e);
        }

        // 通信結果に依存せずローカル側の認証情報を必ず消す
        deleteLocal();
        return remoteOk;
    }
}
