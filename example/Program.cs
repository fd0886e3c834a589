// The caller's part: create the engine, send one SMS, and hand Handler the requests that the
// caller's web server would receive at the callback URL.

using ACL.Net;
using ACL.UI.Web;

using GarreMex.SMS;

var engine = new SmsEngine( status => Console.WriteLine( $"status {status.MessageID}: {status.Status}" ) );
Console.WriteLine( "active gateways: " + string.Join( ", ", engine.ActiveGateways.Select( g => g.Name ) ) );

var sms = new SmsInfo( Guid.NewGuid(), args.ElementAtOrDefault( 0 ) ?? "+5215550100", args.ElementAtOrDefault( 1 ) ?? "Hello" );
engine.SendMessage( sms, "http://localhost:5000" );

foreach( var target in new[] { $"{SmsEngine.HandlerPrefix}Outbox?id={sms.MessageID}&status=Delivered", $"{SmsEngine.HandlerPrefix}Nowhere" } ) {
	var request = new HttpHandlerArgs( new HttpRequest( target ) );
	engine.Handler( request );
	Console.WriteLine( $"{target} -> {request.Response!.Text}" );
	}
