/*
 * Pairs a message ID with its status; equality compares both values.
 */
using System;

namespace GarreMex.SMS;
public record SmsStatusInfo( Guid MessageID, SmsStatus Status )
	{ }
