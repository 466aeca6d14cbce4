/*
 * Library message records; the parameterless ones signal by their type alone, while two carry a
 * purchased flag or filter arguments.
 */
namespace GarsaTec.ViewModels.Messages;

public sealed record LibraryModeSelectedMessage( bool Purchased );

public sealed record FilterPopupToggleRequestedMessage;

public sealed record LibraryRefetchRequestedMessage;

public sealed record LibraryHomeRequestedMessage;

public sealed record LibraryFilterChangedMessage( CustomEventArgs.FilterBarEventArgs Filter );
