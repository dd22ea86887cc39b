/// <summary>
/// Counts how often the main scene has been entered since the app started.
/// </summary>
public class MainSceneUIV2
{
	public static int iEnterMainCount = 0;
}
