/// <summary>
/// The gift packs, read afresh for the current user at each GetLibao, and which pack each place
/// offers.
/// </summary>
public class LibaoConfig
{
	public static LibaoAttribute GetLibao(int id)
	{
		return new LibaoAttribute(id);
	}

	/// <summary>
	/// The main menu offers the newbie pack until it is bought, then the super unlock pack, then
	/// the resource pack.
	/// </summary>
	public static int GetLibaoIDForMainPanel()
	{
		if(!GetLibao(LibaoAttribute.LIBAO_XINSHOU).owned)
			return LibaoAttribute.LIBAO_XINSHOU;
		if(!GetLibao(LibaoAttribute.LIBAO_SUPER).owned)
			return LibaoAttribute.LIBAO_SUPER;
		return LibaoAttribute.LIBAO_RES;
	}

	public static int GetPetLibaoID()
	{
		return LibaoAttribute.LIBAO_PETS;
	}

	public static int GetSuperLibaoID()
	{
		return LibaoAttribute.LIBAO_SUPER;
	}

	public static int GetResLibaoID()
	{
		return LibaoAttribute.LIBAO_RES;
	}
}
