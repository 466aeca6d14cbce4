using System.Reactive.Joins;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;

namespace GarsaTec.Components;

/// <summary>
/// An automation peer that reports PressModeButton as a Button and serves the Invoke pattern
/// itself. An Invoke call on an enabled element is passed to the owner, which fires its
/// AutomationInvoked event; a disabled element ignores it.
/// </summary>
public class PressModeButtonAutomationPeer : FrameworkElementAutomationPeer, Microsoft.UI.Xaml.Automation.Provider.IInvokeProvider
{
    private PressModeButton _owner;

    public PressModeButtonAutomationPeer(PressModeButton owner) : base(owner)
    {
        _owner = owner;
    }

    protected override object GetPatternCore(PatternInterface patternInterface)
    {
        switch (patternInterface)
        {
            case PatternInterface.Invoke:
                return this;
        }

        // Other patterns fall back to the base peer's answer.
        return base.GetPatternCore(patternInterface);
    }

    protected override AutomationControlType GetAutomationControlTypeCore()
    {
        return AutomationControlType.Button;
    }

    protected override string GetClassNameCore()
    {
        // Automation clients see the plain class name Button.
        return "Button";
    }

    public void Invoke()
    {
        if (!IsEnabled())
        {
            return;
        }
        _owner.RaiseAutomationInvoked();
    }
}
