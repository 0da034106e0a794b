/// <summary>
/// Per-objective unlock flag stored as an int; UnlockedLevelVO fills it with 0 or 1.
/// </summary>
public class UnlockedLevelObjectiveVO {

	public int unlocked;

	public UnlockedLevelObjectiveVO(){}

}
