/*
 * A button with its own automation peer. When a UI automation client invokes the peer, the peer
 * calls RaiseAutomationInvoked, which fires the AutomationInvoked event.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace GarsaTec.Components;

public class PressModeButton : Button
{
    protected override global::Microsoft.UI.Xaml.Automation.Peers.AutomationPeer OnCreateAutomationPeer()
    {
        return new PressModeButtonAutomationPeer(this);
    }

    internal void RaiseAutomationInvoked()
    {
        AutomationInvoked?.Invoke(this, new RoutedEventArgs());
    }
    
    public event EventHandler<RoutedEventArgs> AutomationInvoked;
}
