/*
 * Command helpers for controls: they move a CanExecuteChanged handler from the old command to the
 * new one, and they execute a command only when it is non-null and CanExecute allows it.
 */
using System;
using System.Windows.Input;
using Microsoft.UI.Xaml;

namespace GarsaTec.Components;

internal static class CommandSource {
    public static void Resubscribe(DependencyPropertyChangedEventArgs e, EventHandler handler) {
        if (e.OldValue is ICommand oldCommand) {
            oldCommand.CanExecuteChanged -= handler;
        }
        if (e.NewValue is ICommand newCommand) {
            newCommand.CanExecuteChanged += handler;
        }
    }

    public static void Execute(ICommand? command, object? parameter) {
        if (command is not null && command.CanExecute(parameter)) {
            command.Execute(parameter);
        }
    }
}
