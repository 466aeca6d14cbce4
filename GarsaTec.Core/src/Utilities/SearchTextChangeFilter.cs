/*
 * Drops repeated text-change events: ShouldNotify is true only when the text differs from the last
 * notified or program-set value, which it then records.
 */
namespace GarsaTec.Utilities;

public sealed class SearchTextChangeFilter
{
    private string _knownText = "";

    /// <summary>
    /// <see cref="ShouldNotify"/>が呼ばれなかったため、TextBoxの値を変更する前に呼んでおく
    /// </summary>
    public void SetByProgram(string text) => _knownText = text;

    public bool ShouldNotify(string currentText)
    {
        if (currentText == _knownText)
            return false;

        _knownText = currentText;
        return true;
    }
}
