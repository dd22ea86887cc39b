/// <summary>
/// Whether the runner moves and answers input: Idle before its run starts or after failing, else
/// Run.
/// </summary>
public enum ActionState {
	Idle,
	Run
}
