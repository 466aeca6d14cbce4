namespace GarsaTec.Utilities;

/// <summary>
///     二重起動で検知した時に、どのウィンドウを前面に出して取得する時の取得先<br></br>
///     メインウィンドウの取得を優先して返す<br></br>
///     優先順位 (高い順)<br></br>
///     1.メインウィンドウ<br></br>
///     2.ログインウィンドウ<br></br>
///     3.なし<br></br>
/// </summary>
public static class ActivationRequestPolicy
{
    /// <summary>
    ///     優先して返す戻り値を決める
    /// </summary>
    /// <param name="hasMainWindow">メインウィンドウがあるかどうか</param>
    /// <param name="hasLoginWindow">ログインウィンドウがあるかどうか</param>
    /// <returns>優先して返す戻り値</returns>
    public static ActivationTarget Decide(bool hasMainWindow, bool hasLoginWindow)
    {
        // The main window wins even when a login window also exists; the login window counts only
        // when no main window is present.
        if (hasMainWindow) return ActivationTarget.MainWindow;
        // With neither window present, None is returned and nothing is brought to the front.
        return !hasLoginWindow ? ActivationTarget.None : ActivationTarget.LoginWindow;
    }
}
