/// <summary>
/// URL scheme that PathUtils.AddProtocolPrefix puts before a path.
/// </summary>
public enum ProtocolType
{
	FILE,
	FTP,
	HTTP,
	HTTPS
}
