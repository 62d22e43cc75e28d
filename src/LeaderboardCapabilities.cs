/// <summary>
/// Two leaderboard feature flags, false until set, and each ILeaderboard owns one.
/// </summary>
public class LeaderboardCapabilities
{
	public bool supportsTime;

	public bool supportsFriends;
}
