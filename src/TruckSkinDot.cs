using UnityEngine;

/// <summary>
/// This utilty class is used as a a truck skins dot reference 
/// to the course selection / confirmation screen.
/// </summary>
public class TruckSkinDot : MonoBehaviour {
	public GameObject mDot;
	public GameObject mDotLocked;
	
	private static readonly bool SHOW_TRACES = true;
	
	void Start() {
	}
	
	public void Init() {
		mDot.SetActive(false);
		mDotLocked.SetActive(false);
	}
	
	public void ShowDot() {
		mDot.SetActive(true);
		mDotLocked.SetActive(false);
	}
	
	public void ShowLocked() {
		mDot.SetActive(false);
		mDotLocked.SetActive(true);
	}
	
	/// <summary>
	/// Both the normal dot and the locked dot are recolored, so the color stays right whichever one
	/// is shown.
	/// </summary>
	public void ShowIdleColor() {
		mDot.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		mDotLocked.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	}
	
	public void ShowActiveColor() {
		mDot.GetComponent<UISprite>().color = new Color(0.07f, 0.7f, 1.0f, 1.0f);
		mDotLocked.GetComponent<UISprite>().color = new Color(0.07f, 0.71f, 1.0f, 1.0f);
	}
	
	private static void devTrace(string _stringToTrace) {
		if (SHOW_TRACES) {
			Debug.Log (_stringToTrace);
		}
	}
}
