/*
 * One string constant naming the CDN request network behaviour.
 */
namespace ElviLix
{
	public class NetBehaviourExceptionContants
	{
		public const string net_cdn_request = "cdn_request";
	}
}
