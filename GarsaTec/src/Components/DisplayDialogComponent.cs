/*
 * Shows content dialogs that share one style and resource set, with OK and, for confirmations, a
 * Cancel button. Each void method starts its async counterpart and passes the task to
 * TaskObserver.WaitAndReportAsync with a callback that logs any failure, so callers need not
 * await. The confirmation flow runs its action only when OK is chosen. If both follow-up texts are
 * present, it then shows a done dialog whose callback runs afterAction. The Action-based done
 * overload adapts to the generic one by wrapping the action and passing a string parameter that is
 * ignored.
 */
using System;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using GarsaTec.Properties;
using GarsaTec.Utilities;
using GarsaTec.Utilities.Style;
namespace GarsaTec.Components
{
    public class DisplayDialogComponent
    {
        private static readonly NLog.Logger Logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 単純なダイアログと結果を取得する。
        /// </summary>
        public static async Task<ContentDialogResult> DisplaySimpleDialog(XamlRoot xamlRoot, string title, string message)
        {
            ContentDialog dialog = new ()
            {
                Title = title,
                Content = message,
                PrimaryButtonText = Resources.OK,
                CloseButtonText = Resources.Cancel,
                Style = DialogStyle.GetDialogStyle(),
                Resources = DialogStyle.GetResource()
            };
            // XamlRoot is assigned only when UniversalApiContract version 8 is present; otherwise
            // the dialog is shown without one.
            if (Windows.Foundation.Metadata.ApiInformation.IsApiContractPresent("Windows.Foundation.UniversalApiContract", 8))
            {
                dialog.XamlRoot = xamlRoot;
            }
            // OK yields Primary, while Cancel or a dismissal yields None.
            return await dialog.ShowAsync();
        }

        /// <summary>
        /// 確認のダイアログを表示する。
        /// </summary>
        public static void DisplayDialog(XamlRoot xamlRoot, string title, string message, string afterTitle, string afterMessage, Action? action, Action? afterAction) {
            // The task is handed off rather than awaited, so this returns at once and errors only
            // reach the log.
            TaskObserver.WaitAndReportAsync(DisplayDialogAsync(xamlRoot, title, message, afterTitle, afterMessage, action, afterAction),
                error => Logger.Error(error, "確認のダイアログの表示に失敗しました"));
        }
        
        /// <summary>
        /// 確認のダイアログを表示し、押されたボタンの処理を呼ぶ。
        /// </summary>
        public static void DisplayDialog(XamlRoot xamlRoot, string title, string message, Action? onPrimaryButtonClick = null, Action? onSecondaryButtonClick = null, Action? onCloseButtonClick = null)
        {
            TaskObserver.WaitAndReportAsync(DisplayDialogAsync(xamlRoot, title, message, onPrimaryButtonClick, onSecondaryButtonClick, onCloseButtonClick),
                error => Logger.Error(error, "確認のダイアログの表示に失敗しました"));
        }

        /// <summary>
        /// This private overload differs from the public DisplayDialogAsync by parameter list: six
        /// parameters, three of them callbacks, against seven with follow-up texts.
        /// </summary>
        private static async Task DisplayDialogAsync(XamlRoot xamlRoot, string title, string message, Action? onPrimaryButtonClick, Action? onSecondaryButtonClick, Action? onCloseButtonClick)
        {
            var result = await DisplaySimpleDialog(xamlRoot, title, message);
            // Exactly one callback is picked. A None result from Cancel falls to the default arm,
            // so onCloseButtonClick runs for it.
            var action = result switch
            {
                ContentDialogResult.Primary => onPrimaryButtonClick,
                ContentDialogResult.Secondary => onSecondaryButtonClick,
                _ => onCloseButtonClick
            };
            action?.Invoke();
        }

        /// <summary>
        /// 確認のダイアログを表示する。
        /// </summary>
        public static async Task DisplayDialogAsync(XamlRoot xamlRoot, string title, string message, string afterTitle, string afterMessage, Action? action, Action? afterAction)
        {
            ContentDialog dialog = new ()
            {
                Title = title,
                Content = message,
                PrimaryButtonText = Resources.OK,
                CloseButtonText = Resources.Cancel,
                Style = DialogStyle.GetDialogStyle(),
                Resources = DialogStyle.GetResource()
            };
            if (Windows.Foundation.Metadata.ApiInformation.IsApiContractPresent("Windows.Foundation.UniversalApiContract", 8))
            {
                dialog.XamlRoot = xamlRoot;
            }
            var result = await dialog.ShowAsync();
            // Any other result ends the method with nothing invoked.
            if (result == ContentDialogResult.Primary)
            {
                // The action runs before the follow-up dialog appears, so its effects are done by
                // the time the user sees the done message.
                action?.Invoke();
                // The follow-up is skipped unless both its title and its message are non-null.
                if (afterMessage != null && afterTitle != null)
                {
                    // Awaiting here makes the returned task finish only after the follow-up dialog
                    // closes and afterAction has run.
                    await DisplayDoneDialogAsync(xamlRoot, afterTitle, afterMessage, _ =>
                    {
                        afterAction?.Invoke();
                    }, "");
                }
            }
        }

        /// <summary>
        /// 完了だけのダイアログを表示する。
        /// </summary>
        public static void DisplayDoneDialog<T>(XamlRoot xamlRoot, string title, string message, Action<T>? action, T parameter)
        {
            // This is fire-and-forget like DisplayDialog, but it uses its own log message for
            // failures.
            TaskObserver.WaitAndReportAsync(DisplayDoneDialogAsync(xamlRoot, title, message, action, parameter),
                error => Logger.Error(error, "完了のダイアログの表示に失敗しました"));
        }

        /// <summary>
        /// 完了だけのダイアログを表示する。
        /// </summary>
        public static async Task DisplayDoneDialogAsync<T>(XamlRoot xamlRoot, string title, string message, Action<T>? action, T parameter)
        {
            ContentDialog dialog = new ()
            {
                Title = title,
                Content = message,
                PrimaryButtonText = Resources.OK,
                Style = DialogStyle.GetDialogStyle(),
                Resources = DialogStyle.GetResource()
            };
            if (Windows.Foundation.Metadata.ApiInformation.IsApiContractPresent("Windows.Foundation.UniversalApiContract", 8))
            {
                dialog.XamlRoot = xamlRoot;
            }
            // The result is discarded, so the action runs however the dialog closes.
            await dialog.ShowAsync();
            // parameter is passed through unchanged, which lets callers carry a value into the
            // callback without a closure.
            action?.Invoke(parameter);
        }

        /// <summary>
        /// 完了だけのダイアログを表示する。
        /// </summary>
        public static void DisplayDoneDialog(XamlRoot xamlRoot, string title, string message, Action? action)
        {
            // The plain Action is wrapped as an Action<string>, and the string argument is
            // ignored.
            DisplayDoneDialog(xamlRoot, title, message, _ =>
            {
                action?.Invoke();
            }, "");
        }

    }
}
