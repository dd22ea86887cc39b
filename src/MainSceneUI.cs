/// <summary>
/// Set when a result screen sends the player to the shop; the main scene then opens the shop
/// instead of the main panel, once.
/// </summary>
public class MainSceneUI
{
	public static bool bShopFromJiesuan = false;
}
