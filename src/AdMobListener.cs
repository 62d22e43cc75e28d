/// <summary>
/// Callback contract with one method for an ad failure, carrying its message, and one for success.
/// </summary>
public interface AdMobListener
{
	void AdFailed(string errorMessage);
	void AdSucceeded();
}
