using System.Reflection;

using ACL.Net;
using ACL.Sys;
using ACL.UI.Web;


namespace GarreMex.SMS;

public enum SmsStatus
{
	Unknown,
	Queued,
	Sent,
	Delivered,
	Undelivered,
	Failed,
}

public record SmsInfo(Guid MessageID, string Recipient, string Message);
public record SmsStatusInfo(Guid MessageID, SmsStatus Status);

public delegate void SmsStatusCallback(SmsStatusInfo statusInfo);

public class SmsEngine
{
	private readonly SmsProviderGateway[] Gateways;

	public IEnumerable<SmsProviderGateway> ActiveGateways => Gateways.Where(g => g.IsActive);
	public bool CanSendMessage => ActiveGateways.Any();

	public static string HandlerPrefix { get; } = "/sms/";


	public SmsEngine(SmsStatusCallback callback)
	{
		Gateways = LoadPlugIns();

		foreach (var provider in Gateways)
		{
			provider.RegisterCallback(callback);
		}
	}

	/// <summary>
	/// Only assemblies matching "SmsProvider.*.dll" beside this assembly are scanned; one that
	/// fails to load adds no gateways and does not stop the others.
	/// </summary>
	private SmsProviderGateway[] LoadPlugIns()
	{
		var assemblyPath = Path.GetDirectoryName(typeof(SmsEngine).Assembly.Location);
		var pattern = "SmsProvider.*.dll";
		var plugins = Directory.GetFiles(assemblyPath, pattern).SelectMany(path =>
		{
			try
			{
				return PluginFactory.CreateAllFromAssembly<SmsProviderGateway>(path);
			}
			catch (Exception)
			{
			}
			return Enumerable.Empty<SmsProviderGateway>();
		}).ToArray();

		return plugins;
	}

	/// <summary>
	/// Without an explicit gateway, the first active one is used; with none active, the message is
	/// silently dropped and send exceptions are swallowed.
	/// </summary>
	public void SendMessage(SmsInfo sms, string rootUrl, SmsProviderGateway? gateway = null)
	{
		gateway ??= ActiveGateways.FirstOrDefault();
		if (gateway == null) return;
		try
		{
			// The callback URL ends in the gateway name, which Handler later matches.
			gateway.SendMessage(sms, rootUrl + HandlerPrefix + gateway.Name);
		}
		catch (Exception)
		{
		}
	}

	public bool Handler(HttpHandlerArgs args)
	{
		var request = args.Request;
		var uri = request.FullRequestLine;
		uri = uri.Split('?')[0];
		var parts = uri.Split('/', StringSplitOptions.RemoveEmptyEntries);
		// The second-to-last path segment is taken as the provider name, so the path needs at
		// least two segments.
		var providerCode = parts[^2];

		var gateway = Gateways.FirstOrDefault(g => g.Name == providerCode);
		var response = gateway?.HandleCallback(request) ?? new HttpResponse("unknown gateway");

		response.CloseSocket = true;
		args.Response = response;
		return true;
	}
}
