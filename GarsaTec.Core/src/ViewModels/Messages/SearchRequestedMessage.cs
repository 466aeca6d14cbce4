/*
 * Message records for search, which carries its keyword, and for opening the cart or preferences.
 */
namespace GarsaTec.ViewModels.Messages;

public sealed record SearchRequestedMessage( string Keyword );

public sealed record OpenCartRequestedMessage;

public sealed record OpenPreferencesRequestedMessage;
