using ACL.Net;


namespace GarreMex.SMS;

/// <summary>
/// Each provider gateway is found by Name, which must match the last segment of its callback path.
/// </summary>
public abstract partial class SmsProviderGateway
{
	protected SmsStatusCallback? Callback { get; private set; }

	public abstract string Name { get; }

	public abstract void SendMessage( SmsInfo sms, string callbackUrl );

	public abstract HttpResponse HandleCallback( HttpRequest request );

	/// <summary>
	/// The engine calls this once per gateway after loading; Callback is null until then. It
	/// replaces any earlier callback; only one callback is held per gateway.
	/// </summary>
	internal void RegisterCallback( SmsStatusCallback callback ) {
		Callback = callback;
		}
	}
