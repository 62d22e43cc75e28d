/// <summary>
/// One achievement on the Android build; its progress is kept locally through the base class.
/// </summary>
public class AchievementAndroid : IAchievement
{
}
