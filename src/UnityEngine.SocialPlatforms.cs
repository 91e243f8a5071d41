namespace UnityEngine.SocialPlatforms
{
}
