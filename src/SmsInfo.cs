/*
 * Immutable message holding an ID, recipient and text, compared by value.
 */
using System;

namespace GarreMex.SMS;
public record class SmsInfo( Guid MessageID, string Recipient, string Message )
	{ }
