/// <summary>
/// The tags that scripts compare and look up.
/// </summary>
public static class TagManager {
	public const string Runner = "runner";
	public const string Ground = "Ground";
	public const string PlatformManager = "PlatformManager";
	public const string Deer = "Deer";
	public const string Bear = "Bear";
	public const string Tiger = "Tiger";
	public const string Monkey = "Monkey";
}
