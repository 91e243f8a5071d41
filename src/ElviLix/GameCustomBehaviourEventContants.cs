/*
 * Two string constants that name custom behaviour events.
 */
namespace ElviLix
{
	public class GameCustomBehaviourEventContants
	{
		public const string behEvt_enterGame = "enterGame";
		public const string behEvt_downloadServerList = "downloadServerList";
	}
}
