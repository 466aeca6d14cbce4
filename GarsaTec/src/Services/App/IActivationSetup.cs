/*
 * Contract for types that apply activation setup through one parameterless call.
 */
namespace GarsaTec.Services.App;

public interface IActivationSetup
{
    void ApplyActivationSetup();
}
