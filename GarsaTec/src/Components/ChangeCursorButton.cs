/*
 * Button that exposes its protected cursor, so callers can set the hover pointer.
 */
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace GarsaTec.Components;

public class ChangeCursorButton : Microsoft.UI.Xaml.Controls.Button {
    public void ChangeCursor(InputCursor cursor) {
        ProtectedCursor = cursor;
    }
}
