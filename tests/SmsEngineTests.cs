/*
 * Drives SmsEngine through the Outbox plug-in. Each test writes etc/Outbox.json and builds an
 * engine that adds its status reports to Reports. It then sends a message, passes in callback
 * requests, or plants a bad plug-in file. Tests run one at a time because they rewrite the same
 * config file and swap Console.Out.
 */
using ACL.Net;
using ACL.UI.Web;

using GarreMex.SMS;

using Xunit;

// The tests share the etc folder and standard output.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace GarreMex.SMS.Tests;

public class SmsEngineTests
	{
	/// <summary>
	/// xUnit makes a fresh instance for each test, so this list starts empty every time.
	/// </summary>
	private readonly List<SmsStatusInfo> Reports = new();

	// Writes etc/Outbox.json, then starts the engine, which loads the plug-ins beside its assembly.
	private SmsEngine Start( string config ) {
		var etc = Path.GetFullPath( Path.Combine( AppContext.BaseDirectory, "..", "etc" ) );
		Directory.CreateDirectory( etc );
		File.WriteAllText( Path.Combine( etc, "Outbox.json" ), config );
		return new SmsEngine( Reports.Add );
		}

	/// <summary>
	/// Returns whatever the Outbox gateway printed. Console.Out is restored in finally, even if the
	/// send throws.
	/// </summary>
	private static string Send( SmsEngine engine, SmsInfo sms ) {
		var output = new StringWriter();
		var stdout = Console.Out;
		Console.SetOut( output );
		try {
			engine.SendMessage( sms, "http://callback.test" );
			}
		finally {
			Console.SetOut( stdout );
			}
		return output.ToString();
		}

	[Fact]
	public void SendReachesTheOverrideRecipientWithTheCallbackUrl() {
		var engine = Start( "{ \"IsActive\": true, \"OverrideRecipient\": \"+5215559999\" }" );
		var sms    = new SmsInfo( Guid.NewGuid(), "+5215550100", "Hello" );

		var output = Send( engine, sms );

		Assert.True( engine.CanSendMessage );
		Assert.Contains( "+5215559999", output );
		Assert.DoesNotContain( "+5215550100", output );
		// The callback URL the gateway sees is the base URL plus /sms/ plus the gateway's name.
		Assert.Contains( "http://callback.test/sms/Outbox", output );
		Assert.Equal( new[] { new SmsStatusInfo( sms.MessageID, SmsStatus.Queued ) }, Reports );
		}

	[Fact]
	public void InactiveGatewayCannotSendAndDropsTheMessage() {
		var engine = Start( "{ \"IsActive\": false }" );

		var output = Send( engine, new SmsInfo( Guid.NewGuid(), "+5215550100", "Hello" ) );

		Assert.False( engine.CanSendMessage );
		Assert.Empty( engine.ActiveGateways );
		// An inactive gateway is left out of ActiveGateways, so nothing is printed and no Queued
		// report arrives.
		Assert.Equal( "", output );
		Assert.Empty( Reports );
		}

	[Fact]
	public void StatusReportIsRoutedToTheCallerAndAnUnknownGatewayIsAnswered() {
		var engine = Start( "{}" );
		var id     = Guid.NewGuid();

		var report = new HttpHandlerArgs( new HttpRequest( $"/sms/Outbox?id={id}&status=Delivered" ) );
		Assert.True( engine.Handler( report ) );
		Assert.Equal( "OK", report.Response!.Text );
		Assert.True( report.Response.CloseSocket );
		Assert.Equal( new[] { new SmsStatusInfo( id, SmsStatus.Delivered ) }, Reports );

		var unknown = new HttpHandlerArgs( new HttpRequest( "/sms/Nowhere" ) );
		Assert.True( engine.Handler( unknown ) );
		Assert.Equal( "unknown gateway", unknown.Response!.Text );
		Assert.True( unknown.Response.CloseSocket );
		}

	[Fact]
	public void FileNamedLikeAPlugInThatIsNoAssemblyIsSkipped() {
		// A text file placed beside the engine's assembly under a plug-in's name; loading must
		// skip it and still find Outbox.
		var broken = Path.Combine( Path.GetDirectoryName( typeof( SmsEngine ).Assembly.Location )!, "SmsProvider.Broken.dll" );
		File.WriteAllText( broken, "no assembly" );
		try {
			var engine = Start( "{}" );
			Assert.Equal( new[] { "Outbox" }, engine.ActiveGateways.Select( g => g.Name ) );
			}
		finally {
			File.Delete( broken );
			}
		}
	}
