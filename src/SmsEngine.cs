/*
 * Loads SMS provider gateways from plugin assemblies in this assembly's folder and gives each one
 * the status callback. SendMessage passes a message to a chosen gateway, or the first active one,
 * with a callback URL built from rootUrl, HandlerPrefix and the gateway's Name. Handler maps the
 * last path segment of an incoming request back to the gateway with that Name. Plugin load errors
 * and gateway send errors are written to debug output, not thrown.
 */
using ACL.Net;
using ACL.Sys;
using ACL.UI.Web;

using System.Diagnostics;
using System.Reflection;

namespace GarreMex.SMS;

public enum SmsStatus
	{
	Unknown,
	Queued,
	Sent,
	Delivered,
	Undelivered,
	Failed
	}

public delegate void SmsStatusCallback( SmsStatusInfo statusInfo );

public partial class SmsEngine
	{
	public static string HandlerPrefix { get; } = "/sms/";

	/// <summary>
	/// Set once in the constructor; both sending and Handler search this array.
	/// </summary>
	private readonly SmsProviderGateway[] Gateways;

	public SmsEngine( SmsStatusCallback callback ) {
		Gateways = LoadPlugIns();
		foreach( var gateway in Gateways ) {
			gateway.RegisterCallback( callback );
			}
		}


	private SmsProviderGateway[] LoadPlugIns() {
		var assembly = typeof( SmsEngine ).Assembly;
		var folder = Path.GetDirectoryName( assembly.Location )!;
		var wildcard = "SmsProvider.*.dll";
		var files    = Directory.GetFiles( folder, wildcard );
		Debug.WriteLine( $"load SMS plugins [{files.Length}] from {folder} {wildcard}" );

		return files
			.SelectMany( path => {
				try {
					return PluginFactory.CreateAllFromAssembly<SmsProviderGateway>( path );
					}
				catch( Exception e ) {
					Debug.WriteLine( $"ERROR: failed loading SMS plugin {path}: {e}" );
					// A plugin file that fails to load is skipped so the rest still load.
					return Enumerable.Empty<SmsProviderGateway>();
					}
				} )
			.ToArray();
		}

	public void SendMessage( SmsInfo sms, string rootUrl, SmsProviderGateway? gateway = null ) {
		// Without an explicit gateway, the first active one is used; with none active, the message
		// is dropped with a log line.
		gateway ??= ActiveGateways.FirstOrDefault();
		if( gateway == null ) {
			Debug.WriteLine( "ERROR: no SMS gateway found" );
			return;
			}

		try {

			// With rootUrl "R" and Name "x", the callback URL is "R/sms/x".
			gateway.SendMessage( sms, rootUrl + HandlerPrefix + gateway.Name );

			}
		catch( Exception e ) {
			Debug.WriteLine( $"ERROR: SMS sending failed: {e}" );
			}
		}

	public bool Handler( HttpHandlerArgs args ) {
		var request = args.Request;
		var path    = request.FullRequestLine;
		// Drops any query string so the last segment is the bare gateway Name.
		path = path.Split( '?' )[0];
		var tokens       = path.Split( '/', StringSplitOptions.RemoveEmptyEntries );
		var providerCode = tokens[^1];
		var gateway = Gateways.FirstOrDefault( g => g.Name == providerCode );

		HttpResponse response;
		if( gateway is not null ) {
			response = gateway.HandleCallback( request );
			}
		else {
			response = new HttpResponse( "unknown gateway" );
			}
		response.CloseSocket = true;
		args.Response        = response;
		return true;
		}
	}
