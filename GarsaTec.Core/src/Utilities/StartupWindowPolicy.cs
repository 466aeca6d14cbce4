/*
 * Chooses the startup window; a saved SID with a null status still opens the main window, because
 * only Unauthorized forces login.
 */
using GarsaTec.Models.ApiResponses;

namespace GarsaTec.Utilities;

public static class StartupWindowPolicy
{
    /// <summary>
    /// 起動時に表示するウィンドウを、保存済み認証の有無と購入一覧プローブの結果から決める。
    /// 保存済み SID があり、プローブ結果が未認証でなければメインウィンドウを表示する。
    /// </summary>
    public static StartupWindow Decide(bool hasSid, PurchaseListStatus? status) =>
        hasSid && status != PurchaseListStatus.Unauthorized
            ? StartupWindow.Main
            : StartupWindow.Login;
}
