/// <summary>
/// Ids of the main scene's panels, as MainSceneV2.ShowPanel takes them; the panels name the tasks
/// (5) and wuling (12) panels by number.
/// </summary>
public class MainScene
{
	public static int PANEL_MAINMENU = 1;
	public static int PANEL_PET = 2;
	public static int PANEL_GALLERY = 3;
	public static int PANEL_SHOP = 4;
	public static int PANEL_GACHA = 6;
	public static int PANEL_SETTING = 7;
	public static int PANEL_TOUSU = 8;
	public static int PANEL_FEEDBACK = 9;
	public static int PANEL_HELP = 10;
	public static int PANEL_ABOUT = 11;
}
