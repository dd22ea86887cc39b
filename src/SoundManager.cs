/// <summary>
/// The music and sound switches and every sound the game plays, through AudioController. Music
/// stays silent while bEnableMusic is off, sound effects while bEnableSfx is off.
/// </summary>
public class SoundManager
{
	public static bool bEnableMusic = true;
	public static bool bEnableSfx = true;

	private static void PlayMusic(string audioId)
	{
		if(bEnableMusic)
			AudioController.PlayMusic(audioId);
	}

	/// <summary>
	/// Returns the id that AudioController.Stop takes, or an empty string when nothing played.
	/// </summary>
	private static string PlaySfx(string audioId)
	{
		if(!bEnableSfx)
			return string.Empty;
		AudioController.Play(audioId);
		return audioId;
	}

	public static void PlayMainSceneMusic() { PlayMusic("music_mainscene"); }
	/// <summary>
	/// One track per run scene, 1 to 6.
	/// </summary>
	public static void PlayGameBgSound(int scene) { PlayMusic("music_game_" + scene); }
	public static void PlayAdventureVicSound() { PlayMusic("music_adventure_victory"); }
	public static void PlayAdventureFailSound() { PlayMusic("music_adventure_fail"); }

	public static void PlaySfxClickButton() { PlaySfx("sfx_click_button"); }
	public static void PlaySfxCountdown() { PlaySfx("sfx_countdown"); }
	public static void PlaySfxClearFullEnemy() { PlaySfx("sfx_clear_full_enemy"); }
	public static void PlaySfxCharacterUpgrade() { PlaySfx("sfx_character_upgrade"); }
	public static void PlaySfxCharacterUnlock() { PlaySfx("sfx_character_unlock"); }
	public static void PlaySfxPetUpgrade() { PlaySfx("sfx_pet_upgrade"); }
	public static void PlaySfxRebornDrop() { PlaySfx("sfx_reborn_drop"); }
	public static void PlaySfxAdventureSuccess() { PlaySfx("sfx_adventure_success"); }
	public static void PlaySfxAdventureFail() { PlaySfx("sfx_adventure_fail"); }
	public static void PlaySfxHitContact() { PlaySfx("sfx_hit_contact"); }
	public static void PlayCoinBonusSound() { PlaySfx("sfx_coin_bonus"); }
	public static void PlayExposionSound() { PlaySfx("sfx_explosion"); }
	public static void PlayWarningSound() { PlaySfx("sfx_warning"); }

	public static string PlaySfxDialogueZZX() { return PlaySfx("dialogue_zzx"); }
	public static string PlaySfxDialogueFeifei() { return PlaySfx("dialogue_feifei"); }
	public static string PlaySfxDialogueBobe() { return PlaySfx("dialogue_bobe"); }
	public static string PlaySfxDialogueXDD() { return PlaySfx("dialogue_xdd"); }
	public static string PlaySfxDialogueCRQ() { return PlaySfx("dialogue_crq"); }
	public static string PlaySfxDialogueWLW() { return PlaySfx("dialogue_wlw"); }
}
