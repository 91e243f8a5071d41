/// <summary>
/// Integer error codes for downloads.
/// </summary>
public class ErrorEnum
{
	/// <summary>
	/// Matches libcurl's code 6 for a failed host resolution.
	/// </summary>
	public const int CURLE_COULDNT_RESOLVE_HOST = 6;
	public const int error_fullDisk_code = 12;
	public const int error_head_code = 13;
	public const int error_crc_code = 14;
	/// <summary>
	/// These two match the HTTP statuses Not Found and Forbidden.
	/// </summary>
	public const int error_noFind_code = 404;
	public const int error_notPub_code = 403;
}
