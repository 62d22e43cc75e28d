/// <summary>
/// Exposes isValid, which always returns true, next to three private string constants.
/// </summary>
public class DRM {
	private const string TALBEVEL_IP = "127.0.0.1";
	private const string TALBEVEL_GAME_ID = "YOUR_GAME_ID";
	private const string TALBEVEL_SECRET_KEY = "YOUR_SECRET_KEY";
	
	public static bool isValid(){ return true; }
} 
