/*
 * Login-flow messages: the login page request carries a Uri, while the history and address
 * requests carry plain strings.
 */
using System;
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace GarsaTec.ViewModels.Messages;

public sealed record OpenLoginPageRequestedMessage( Uri Source );

public sealed record NavigateLoginHistoryRequestedMessage( string Uri );

public sealed record ShowLoginAddressRequestedMessage( string Uri );

/// <summary>
/// Derives from the toolkit's AsyncRequestMessage, so the sender awaits a bool that a recipient
/// supplies through Reply.
/// </summary>
public sealed class SelectLoginLanguageRequestedMessage
	: AsyncRequestMessage<bool>;

public sealed record ShowLoginUpdateAvailableRequestedMessage;

public sealed record CompleteLoginRequestedMessage;
