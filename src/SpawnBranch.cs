/// <summary>
/// Branch spawn side, where None is 0, Left 1 and Right 2.
/// </summary>
public enum SpawnBranch {
	None,
	Left,
	Right
}
