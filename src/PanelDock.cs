/*
 * Controls the garage dock's race and paint buttons and its two user-status HUDs, with each click
 * handler forwarding to SceneControllerGarage. Start caches the race label, writes the build
 * version and disables both buttons. Later callers enable or disable the buttons, fade the race
 * label with them and switch its text between the race and buy states.
 */
using UnityEngine;

public class PanelDock : MonoBehaviour
{	
	public static PanelDock instance;
	public GameObject mUserStatusHudSelectMenu;
	public GameObject mUserStatusHudDock;
	public GameObject mRaceBtn;
	public GameObject mPaintBtn;
	public bool mAllowRaceBtnClick;
	public int mCurState = 0;
	private UILabel mRaceBtnLabel;
	private UILabel mVersionLabel;

	private static readonly bool SHOW_TRACES = true;
	private static readonly string RACE_BTN_TEXT = "RACE";
	private static readonly string BUY_BTN_TEXT = "BUY IT!";

	// Event FSM Methods
	private void OnEnable() { }
	private void OnDisable() { }

	// Ran on Scene Instantiation
	private void Start()
	{		
		instance = this;
		
		mRaceBtnLabel = mRaceBtn.transform.FindChild ("RaceBtnLabel").GetComponent<UILabel>();
		
		mVersionLabel = transform.FindChild("VersionLabel").GetComponent<UILabel>();
		// Shown as, for example, v 1.4 for major build 1 and minor build 4.
		mVersionLabel.text = "v " + CONST.MAJOR_BUILD + "." + CONST.MINOR_BUILD;
		
		// Both buttons start disabled until a caller enables them.
		DisableBtns();
	}

	public void Init()
	{
		mUserStatusHudSelectMenu.GetComponent<UserStatusHud>().Init();
		mUserStatusHudDock.GetComponent<UserStatusHud>().Init();
	}
	
	public void AnimIn()
	{

	}
	
	public void AnimOut()
	{
		
	}
	
	public void AnimMoneyCount(float _delayTime, int _oldAmount, int _newAmount)
	{
		// Delegates to the dock HUD only, not to the select-menu HUD.
		mUserStatusHudDock.GetComponent<UserStatusHud>().AnimMoneyCount(_delayTime, _oldAmount, _newAmount);
	}
	
	public void EnableBtns()
	{
		EnablePaintBtn();
		EnableRaceBtn();
	}
	
	public void DisableBtns()
	{
		DisablePaintBtn();
		DisableRaceBtn();
	}
	
	public void EnablePaintBtn()
	{
		mPaintBtn.GetComponent<UIButton>().isEnabled = true;
	}
	
	public void EnableRaceBtn()
	{
		// Public flag that tracks the race button's enabled state for other code to read.
		mAllowRaceBtnClick = true;
		
		mRaceBtn.GetComponent<UIButton>().isEnabled = true;
		// The label fades from its current alpha rather than a fixed start, reaching full opacity
		// when enabled and 0.5 when disabled.
		iTween.ValueTo(gameObject, iTween.Hash("from", mRaceBtnLabel.color.a, "to", 1.0f, "time", CONST.GAME_MENU_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "onupdate", "onAlphaUpdate"));
	}
	
	public void DisablePaintBtn()
	{
		mPaintBtn.GetComponent<UIButton>().isEnabled = false;
	}
	
	public void DisableRaceBtn()
	{
		mAllowRaceBtnClick = false;
		
		mRaceBtn.GetComponent<UIButton>().isEnabled = false;
		iTween.ValueTo(gameObject, iTween.Hash("from", mRaceBtnLabel.color.a, "to", 0.5f, "time", CONST.GAME_MENU_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "onupdate", "onAlphaUpdate"));
	}
	
	private void onAlphaUpdate(float _currentValue)
	{
		mRaceBtnLabel.color = new Color(mRaceBtnLabel.color.r, mRaceBtnLabel.color.g, mRaceBtnLabel.color.b, _currentValue);
	}
	
	public void UpdateRaceBtnTxt(int _state)
	{
		// Any state other than 0 shows the buy text and records state 1.
		if(_state == 0)
		{
			mRaceBtnLabel.text = RACE_BTN_TEXT;
			mCurState = 0;
		}
		else
		{
			mRaceBtnLabel.text = BUY_BTN_TEXT;
			mCurState = 1;
		}
	}
	
	public void OnRaceClick()
	{
		SceneControllerGarage.instance.OnRaceClick();
	}
	
	public void OnPaintClick()
	{
		SceneControllerGarage.instance.OnPaintClick();
	}

	public void OnTempUnlockClick()
	{
		SceneControllerGarage.instance.OnDockTempUnlockClick();
	}

	private void dispose()
	{
	}
	
	private static void devTrace(string _stringToTrace)
	{
		if(SHOW_TRACES)
		{
			Debug.Log(_stringToTrace);
		}
	}
}
