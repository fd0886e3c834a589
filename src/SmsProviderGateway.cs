using ACL.Net;
using ACL.Sys;


namespace GarreMex.SMS;

public abstract class SmsProviderGateway
{
	public abstract string EnvironmentVariableName { get; }
	public abstract string Name { get; }
	public abstract bool IsActive { get; }

	protected SmsStatusCallback Callback { get; private set; }


	public abstract void SendMessage(SmsInfo sms, string callbackUrl);
	public abstract HttpResponse HandleCallback(HttpRequest request);


	/// <summary>
	/// Replaces any earlier callback; only one callback is held per gateway.
	/// </summary>
	internal void RegisterCallback(SmsStatusCallback callback)
	{
		Callback = callback;
	}
}


public abstract class SmsProviderGateway<T> : SmsProviderGateway where T : class, IGatewayConfig
{
	protected T CurrentConfig { get; }

	public sealed override bool IsActive => CurrentConfig.IsActive;


	/// <summary>
	/// Name and EnvironmentVariableName are read here during base construction, so overrides must
	/// not depend on derived-class fields.
	/// </summary>
	protected SmsProviderGateway()
	{
		// The config file is "<Name>.json" in the etc folder beside the executable's parent
		// directory.
		var configpath = Path.GetFullPath(Path.Combine(Tools.ExeDirectory, "..", "etc", $"{Name}.json"));
		CurrentConfig = EtcHandler<T>.LoadOrCreate(EnvironmentVariableName, configpath);
	}
}
