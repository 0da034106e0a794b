/*
 * Holds one objective widget's star pieces and values. Init finds the label and the four star
 * children by name, hides the blink star, and makes the panel, the expand star and the active star
 * fully transparent. It also records the index, the cash value and the start position. Start
 * stores the component in a static field, so the last one to start is the one reachable there.
 */
using UnityEngine;

public class CTAObjectiveVO : MonoBehaviour 
{
	public static CTAObjectiveVO instance;
	
	public int mIndex;
	public UILabel mLabel;
	public GameObject mStarActive;
    public GameObject mStarBlink;
    public GameObject mStarExpand;
    public GameObject mStarIdle;
	public int mCashValue;

    public float mInitX;
    public float mInitY;
	
	private static readonly bool SHOW_TRACES = true;
	
	void Start()
	{
		instance = this;
	}
	
	
	public void Init(int _index, int _cashValue = 0)
	{
		// set all ui components
        mLabel = transform.FindChild("Label").GetComponent<UILabel>();
        mStarActive = transform.FindChild("StarActive").gameObject;
        mStarBlink = transform.FindChild("StarBlink").gameObject;
        mStarExpand = transform.FindChild("StarExpand").gameObject;
        mStarIdle = transform.FindChild("StarIdle").gameObject;
        mStarBlink.SetActive(false);

        // The whole panel and the expand star start invisible, and the active star keeps its RGB
        // colour with only its alpha set to zero.
        GetComponent<UIPanel>().alpha = 0.0f;
        mStarExpand.GetComponent<UIPanel>().alpha = 0.0f;
        UISprite lStarActive = mStarActive.GetComponent<UISprite>();
        lStarActive.color = new Color(lStarActive.color.r, lStarActive.color.g, lStarActive.color.b, 0.0f);

        // init VO vars
		mIndex = _index;
		mCashValue = _cashValue;
		// The local position is read at Init time, so moving the object later does not change
		// these values.
		mInitX = transform.localPosition.x;
		mInitY = transform.localPosition.y;
	}
	
	
	private static void devTrace(string _stringToTrace)
	{
		if (SHOW_TRACES)
		{
			Debug.Log(_stringToTrace);
		}
	}
}
