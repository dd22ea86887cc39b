/// <summary>
/// Flags: a runner can hold several states at once (Normal until it transforms, Dead on top).
/// </summary>
[System.Flags]
public enum RunnerState {
	Normal = 1,
	Dead = 2,
	Tiger = 4,
	Bear = 8,
	Crane = 16,
	Monkey = 32,
	Deer = 64
}
