/*
 * Exposes a recipient override and whether a gateway is active.
 */
namespace GarreMex.SMS;

public interface IGatewayConfig
{
	string OverrideRecipient { get; }
	public bool IsActive { get; }
}
