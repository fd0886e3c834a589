using ACL.Net;
using ACL.Sys;


namespace GarreMex.SMS;

public abstract partial class SmsProviderGateway
{
	public abstract string EnvironmentVariableName { get; }
	public abstract bool IsActive { get; }
}


public abstract class SmsProviderGateway<T> : SmsProviderGateway where T : class, IGatewayConfig, new()
{
	protected T CurrentConfig { get; }

	public sealed override bool IsActive => CurrentConfig.IsActive;


	/// <summary>
	/// Name is read here during base construction, so its override must not depend on
	/// derived-class fields.
	/// </summary>
	protected SmsProviderGateway()
	{
		// The config file is "<Name>.json" in the etc folder beside the executable's
		// directory.
		CurrentConfig = EtcHandler<T>.LoadOrCreate(Name, new T());
	}
}
