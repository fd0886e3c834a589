/*
 * Exposes the loaded gateways that are active; CanSendMessage is true when at least one is.
 */
using System.Reflection;

using ACL.Net;
using ACL.Sys;
using ACL.UI.Web;


namespace GarreMex.SMS;

public partial class SmsEngine
{
	public IEnumerable<SmsProviderGateway> ActiveGateways => Gateways.Where(g => g.IsActive);
	public bool CanSendMessage => ActiveGateways.Any();
}
