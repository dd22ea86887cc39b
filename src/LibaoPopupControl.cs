/// <summary>
/// Whether a gift pack pops up by itself at each place. The flags are GameData's gift-pack
/// switches (sLibaoToggle, saved as "LibaoSwitch", "1|1|1|1" by default); one not loaded yet
/// reads as 0, off.
/// </summary>
public class LibaoPopupControl
{
	public const int MAINSCENE_POPUP = 0;

	public static int[] popupFlags
	{
		get
		{
			int[] flags = new int[GameData.sLibaoToggle.Length];
			for(int i=0;i<flags.Length;i++)
			{
				flags[i] = System.Convert.ToInt32(GameData.sLibaoToggle[i]);
			}
			return flags;
		}
	}
}
