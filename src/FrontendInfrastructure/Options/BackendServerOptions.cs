using System;
using Frontend.Infrastructure.Registry;
using Infrastructure.Extensions;
using Microsoft.Extensions.Options;

namespace Frontend.Infrastructure.Options;

public class BackendServerOptions
{
	public string ApplicationName { get; set; }

	public string ServerUrl { get; set; }

	public TimeSpan? Timeout { get; set; }

	public bool EnableProtobuf { get; set; }

	/// <summary>
	/// True only after SetInstance has succeeded and before ClearInstance; an empty URL counts as
	/// disabled.
	/// </summary>
	public static bool IsServerEnabled()
	{
		string serverUrl = BackendServerOptionsMapper.Instance?.ServerUrl;
		return !StringExtensions.IsNullOrEmpty(serverUrl);
	}

	/// <summary>
	/// Returns null instead of throwing when ServerUrl is missing or not an absolute URI.
	/// </summary>
	public Uri GetUri()
	{
		if (Uri.TryCreate(ServerUrl, UriKind.Absolute, out var uri))
		{
			return uri;
		}
		return null;
	}
}
public class BackendServerOptionsMapper : IOptions<BackendServerOptions>
{
	private static readonly Registry.Registry.Key TimeoutSecondsRegistryKey = new Registry.Registry.Key("SqlProxyUrlTimeoutSeconds", notExportable: false, "HKEY_CURRENT_USER\\Software\\galtenix");

	private static readonly Registry.Registry.Key EnableProtobufRegistryKey = new Registry.Registry.Key("SqlProxyEnableProtobuf", notExportable: false, "HKEY_CURRENT_USER\\Software\\galtenix");

	public static BackendServerOptions Instance { get; private set; }

	/// <summary>
	/// Throws until SetInstance has run, so resolve options only after configuration.
	/// </summary>
	public BackendServerOptions Value => Instance ?? throw new InvalidOperationException("Not configured");

	public static void SetInstance(string applicationName, string backendServerUrl)
	{
		if (!Uri.TryCreate(EnsureTrailingSlash(backendServerUrl), UriKind.Absolute, out var uri))
		{
			throw new InvalidOperationException("Backend server not configured, or invalid url: '" + backendServerUrl + "'");
		}
		Instance = new BackendServerOptions
		{
			ApplicationName = applicationName,
			ServerUrl = uri.ToString(),
			Timeout = GetRegistryBackendServerTimeout(),
			EnableProtobuf = GetRegistryBackendServerEnableProtobuf()
		};
	}

	public static void ClearInstance()
	{
		Instance = null;
	}

	private static TimeSpan? GetRegistryBackendServerTimeout()
	{
		// A missing value reads as -1; zero and negative values mean no timeout override.
		int num = Registry.Registry.ReadInt(TimeoutSecondsRegistryKey, -1);
		if (num > 0)
		{
			return TimeSpan.FromSeconds(num);
		}
		return null;
	}

	private static bool GetRegistryBackendServerEnableProtobuf()
	{
		// Protobuf stays enabled unless the registry value explicitly turns it off.
		return Registry.Registry.ReadBooleanDefaultTrue(EnableProtobufRegistryKey);
	}

	private static string EnsureTrailingSlash(string url)
	{
		if (url != null && !url.EndsWith("/", StringComparison.InvariantCulture))
		{
			url += "/";
		}
		return url;
	}
}
