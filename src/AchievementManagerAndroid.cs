/// <summary>
/// The Android build's achievement manager. The Android social layer has no achievement service of
/// its own, so the base class's local load, counts and points serve as they are.
/// </summary>
public class AchievementManagerAndroid : AchievementManager
{
}
