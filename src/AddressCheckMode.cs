/// <summary>
/// How InternetChecker probes the network: by loading a URL or by pinging an IP address.
/// </summary>
public enum AddressCheckMode
{
	URL,
	IP
}
