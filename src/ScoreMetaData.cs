/// <summary>
/// One leaderboard row: strings default to empty and timeFloat to 9999, and ILeaderboard keeps
/// these in its score lists and user score.
/// </summary>
public class ScoreMetaData
{
	public bool perfection;

	public bool isUser;

	public bool isFriend;

	public string rank = string.Empty;

	public string name = string.Empty;

	public string time = string.Empty;

	public string profileImage = string.Empty;

	public float timeFloat = 9999f;

	public string timestamp = string.Empty;

	public string customData = string.Empty;

	public string displayText = string.Empty;
}
