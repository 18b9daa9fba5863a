// Stand-in declarations for the Play Games plugin's types that src/GooglePlayGames and src/Com
// name. Nothing calls their members, so they are bare.
namespace GooglePlayGames
{
	public interface TokenClient
	{
	}
}

namespace GooglePlayGames.Native.PInvoke
{
	public class PlatformConfiguration
	{
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes
	{
		Success
	}

	public enum ResponseStatus
	{
		Success
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}
}

namespace GooglePlayGames.BasicApi.Events
{
	public interface IEvent
	{
	}
}

namespace Com.Google.Android.Gms.Common.Api
{
	public class PendingResult<R>
	{
	}

	public class GoogleApiClient
	{
	}

	public class Status
	{
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public class Stats_LoadPlayerStatsResultObject
	{
	}

	public class PlayerStats
	{
	}
}
