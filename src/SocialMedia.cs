/// <summary>
/// Gives lazy shared access to a social layer, creating a base ISocialMedia on first use.
/// </summary>
public class SocialMedia
{
	public enum PlatformType
	{
		UNDEFINED,
		NONE,
		OPEN_FEINT,
		GAME_CENTER
	}

	private static ISocialMedia _inst;

	public static ISocialMedia Instance
	{
		get
		{
			if (_inst == null)
			{
				_inst = new ISocialMedia();
			}
			return _inst;
		}
	}
}
