using UnityEngine;

/// <summary>
/// One-shot message that fades in while rising 0.1, fades out while rising another 0.1, and then
/// destroys itself.
/// </summary>
public class LabelInGameMessage : MonoBehaviour {
	//get static instance of this class
	public static LabelInGameMessage instance;

	private static readonly float INIT_ALPHA_VAL = 0f;
	private static readonly float END_ALPHA_VAL = 1f;
	private static readonly float END_Y_VAL = 0.1f;
	
	private bool mAnimIn;
	
	private float mTransTime = 0.3f;

	//devTraces
	private static readonly bool SHOW_TRACES = true;
	
	private void Start() {
		//store this instance in the static
		instance = this;
		// It stays invisible until AnimIn.
		gameObject.GetComponent<UIPanel>().alpha = 0f;
	}

	public void AnimIn() {
		mAnimIn = true;
		iTween.ValueTo(gameObject, iTween.Hash("from", INIT_ALPHA_VAL, "to", END_ALPHA_VAL, "time", mTransTime, "easetype", iTween.EaseType.easeInOutQuad, "onupdatetarget", gameObject, "onupdate", "onAlphaUpdate"));
		// The rise starts from the current world y, so the message must already be placed when
		// AnimIn is called.
		iTween.ValueTo(gameObject, iTween.Hash("from", transform.position.y, "to", transform.position.y + END_Y_VAL, "time", mTransTime, "easetype", iTween.EaseType.easeInOutQuad, "onupdatetarget", gameObject, "onupdate", "onLocUpdate"));
	}
	
	System.Collections.IEnumerator AnimOut(float _delayTime = 0f) {
		yield return new WaitForSeconds(_delayTime);
		mAnimIn = false;
		iTween.ValueTo(gameObject, iTween.Hash("from", END_ALPHA_VAL, "to", INIT_ALPHA_VAL, "time", mTransTime, "easetype", iTween.EaseType.easeInOutQuad, "onupdatetarget", gameObject, "ignoretimescale", true, "onupdate", "onAlphaUpdate"));
		iTween.ValueTo(gameObject, iTween.Hash("from", transform.position.y, "to", transform.position.y + END_Y_VAL, "time", mTransTime, "easetype", iTween.EaseType.easeInOutQuad, "onupdatetarget", gameObject, "onupdate", "onLocUpdate"));
	}

	private void onAlphaUpdate(float _currentValue) {
		//update the alpha and see which anim stage we are in
		gameObject.GetComponent<UIPanel>().alpha = _currentValue;

		//if the(in)anim has finished then anim out after a certain delay, or dispose of this object if animed out
		if(mAnimIn) {
			//anim up
			if(_currentValue == END_ALPHA_VAL) {
				// A delay of 0 starts the fade-out as soon as full alpha is reached.
				StartCoroutine(AnimOut(0f));
			}
		} else {
			//anim out
			if(_currentValue == INIT_ALPHA_VAL) {
				// Destroying the object ends any remaining tweens on it as well.
				Destroy(gameObject);
			}
		}
	}

	private void onLocUpdate(float _currentValue) {
		//tween to the new y
		transform.position = new Vector3(transform.position.x, _currentValue, transform.position.z);
	}

	private void dispose() {
	}

	private static void devTrace(string _stringToTrace) {
		if(SHOW_TRACES) Debug.Log(_stringToTrace);
	}
}
