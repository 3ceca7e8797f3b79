public enum ProtocolType
{
	FILE,
	FTP,
	HTTP,
	HTTPS
}
