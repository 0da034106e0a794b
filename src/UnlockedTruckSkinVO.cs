/// <summary>
/// Per-skin unlock flag stored as an int; UnlockedTruckVO fills it with 0 or 1.
/// </summary>
public class UnlockedTruckSkinVO {

	public int unlocked;

	public UnlockedTruckSkinVO(){}

}
