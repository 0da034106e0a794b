/*
 * Serializable user record holding the cash balance, the selected truck and skin indexes, and
 * completion flags stored as ints. Reset and Unlock both set every field to 0.
 */
using UnityEngine;

[System.Serializable()]
public class UserVO {

	public int cashBalance;
	public int selectedTruckIndex;
	public int selectedSkinIndex;
	public int inputFormCompleted;
	public int tutorialCompleted;
	
	public UserVO(){}

	public void Reset(){
		this.cashBalance = 0;
		this.selectedTruckIndex = 0;
		this.selectedSkinIndex = 0;
		this.inputFormCompleted = 0;
		this.tutorialCompleted = 0;
	}

	public void Unlock(){
		this.cashBalance = 0;
		this.selectedTruckIndex = 0;
		this.selectedSkinIndex = 0;
		this.inputFormCompleted = 0;
		this.tutorialCompleted = 0;
	}

}
