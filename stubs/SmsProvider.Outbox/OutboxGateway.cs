// Stand-in SMS provider plug-in: no real provider's service can be had here, so this gateway
// "sends" by writing each message to standard output and takes status reports from the query
// string of the request at its callback URL, e.g. "/sms/Outbox?id=<MessageID>&status=Delivered".

using System.Web;

using ACL.Net;

using GarreMex.SMS;

namespace SmsProvider.Outbox;

public class OutboxConfig : IGatewayConfig {
	public string OverrideRecipient { get; set; } = "";
	public bool IsActive { get; set; } = true;
	}

public class OutboxGateway : SmsProviderGateway<OutboxConfig> {
	public override string Name => "Outbox";
	public override string EnvironmentVariableName => "SMS_OUTBOX";

	public override void SendMessage( SmsInfo sms, string callbackUrl ) {
		var recipient = sms.Recipient.OverridePhoneNumber( CurrentConfig.OverrideRecipient );
		Console.WriteLine( $"SMS to {recipient}: {sms.Message} (callback {callbackUrl})" );
		Callback?.Invoke( new SmsStatusInfo( sms.MessageID, SmsStatus.Queued ) );
		}

	public override HttpResponse HandleCallback( HttpRequest request ) {
		var query = HttpUtility.ParseQueryString( request.FullRequestLine.Split( '?' )[^1] );
		if( !Guid.TryParse( query["id"], out var id ) || !Enum.TryParse<SmsStatus>( query["status"], out var status ) ) {
			return new HttpResponse( "unreadable status report" );
			}
		Callback?.Invoke( new SmsStatusInfo( id, status ) );
		return new HttpResponse( "OK" );
		}
	}
