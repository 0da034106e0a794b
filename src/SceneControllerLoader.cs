/*
 * Runs the startup splash: a chain of tweens fades logo panels in and out, loads a remote sponsor
 * texture, waits for the game data web service, and then lets the player continue to the garage
 * through the transition scene. animNext tweens from 0 to 1 and calls onUpdate, where mAnimState
 * picks the current step. Each step increments the state and schedules the next tween when its
 * value reaches 1. Step 4 instead hands off to loadSponsorsTexture, and the OnGetWSResponse event
 * resumes the chain.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneControllerLoader : MonoBehaviour
{
	private static readonly bool SHOW_TRACES = true;
	public static SceneControllerLoader instance;
    private static readonly float INIT_TWEEN_VAL = 0f;
    private static readonly float END_TWEEN_VAL = 1f;

    private static readonly float INIT_LABEL_VAL = 0.3f;
    private static readonly float END_LABEL_VAL = 1f;

    private static readonly float LOADER_TRANS_TIME = 0.5f;
    private static readonly float MESSAGE_TRANS_TIME = 0.8f;

    private GameObject mDataController;

    private List<UIPanel> mUIPanelsToCycle = new List<UIPanel>();

    private GameObject mPanelConcreteGround;
    private GameObject mPanelLogoSoap;
    private GameObject mPanelLogoWOF;
    private GameObject mPanelLogoRR;
    private GameObject mPanelTransition;
    private GameObject mContinueLabel;
    private GameObject mLoadingLabel;
    private int mAnimState;
    private bool mAnimLabelIn;
    private bool mAllowInteractions;
    private bool mLoadExternalCalled;
    private GameObject mSponsorTextureSplitter;
    private Texture2D mLoadedSponsorTexture;

    /// <summary>
    /// Handlers are attached while the object is enabled and detached in OnDisable, so after this
    /// scene unloads the static events no longer call into this destroyed object.
    /// </summary>
    private void OnEnable()
    {
        //Add event listeners
        PanelTransition.OnTransPanelComplete += OnTransPanelComplete;
        GameDataController.OnGetWSResponse += OnGetWSResponse;
    }

    private void OnDisable()
    {
        //Remove event listeners
        PanelTransition.OnTransPanelComplete -= OnTransPanelComplete;
        GameDataController.OnGetWSResponse -= OnGetWSResponse;
    }

    // Use this for initialization
    private void Start()
    {
        instance = this;

        //Start Tracking
        AnalyticsManager.StartSession();

        //Init GameDataController
        mDataController = GameObject.Find("GameDataController");
        // The controller is created from Resources only when no object with this name exists yet,
        // so Init runs only for a fresh instance.
        if (mDataController == null)
        {
            mDataController = (GameObject)GameObject.Instantiate(Resources.Load("gameData/GameDataController"));
            // The name is set because Instantiate appends (Clone), and both scene controllers look
            // this object up with GameObject.Find by its exact name.
            mDataController.name = "GameDataController";
            mDataController.GetComponent<GameDataController>().Init();
        }

        GameDataController.instance.GarageAnimComplete = false;

        mSponsorTextureSplitter = GameObject.Find("SponsorTextureSplitter");

        //GET SCENE GLOBAL ELEMENTS
        mPanelConcreteGround = GameObject.Find("PanelConcreteGround");
        mPanelLogoSoap = GameObject.Find("PanelLogoSoap");
        mPanelLogoWOF = GameObject.Find("PanelLogoWOF");
        mPanelLogoRR = GameObject.Find("PanelLogoRR");
        mPanelTransition = GameObject.Find("PanelTransition");
        mContinueLabel = GameObject.Find("ContinueLabel");
        mLoadingLabel = GameObject.Find("LoadingLabel");

        // Only the panels in this list are parked by hideAllPanels; the loading and continue
        // labels are controlled through alpha alone.
        mUIPanelsToCycle.Add(mPanelConcreteGround.GetComponent<UIPanel>());
        mUIPanelsToCycle.Add(mPanelLogoSoap.GetComponent<UIPanel>());
        mUIPanelsToCycle.Add(mPanelLogoWOF.GetComponent<UIPanel>());
        mUIPanelsToCycle.Add(mPanelLogoRR.GetComponent<UIPanel>());
        mUIPanelsToCycle.Add(mPanelTransition.GetComponent<UIPanel>());

        mContinueLabel.GetComponent<UIPanel>().alpha = INIT_TWEEN_VAL;


        hideAllPanels();

        mAnimState = 0;
        mAnimLabelIn = true;
        mAllowInteractions = false;
        mLoadExternalCalled = false;


        SoundController.ResetVariables();

        // The first step starts after a 1 second delay, reusing END_TWEEN_VAL as the delay.
        StartCoroutine(animNext(END_TWEEN_VAL));
    }


    //handle hiding all panels to start nicely
    private void hideAllPanels()
    {
        if (mUIPanelsToCycle != null)
        {
            int child;
            int panelCount = mUIPanelsToCycle.Count;
            for (child = 0; child < panelCount; child++)
            {
                // Each panel is pushed to x 3000 and deactivated; each step later moves its panel
                // back to the origin before activating it.
                mUIPanelsToCycle[child].transform.localPosition = new Vector3(3000, mUIPanelsToCycle[child].transform.localPosition.y, mUIPanelsToCycle[child].transform.localPosition.z);
                mUIPanelsToCycle[child].gameObject.SetActive(false);
            }
        }
    }

    //move to the next animation step
    private IEnumerator animNext(float _delayTime = 0)
    {
        yield return new WaitForSeconds(_delayTime);
        iTween.ValueTo(gameObject, iTween.Hash("from", INIT_TWEEN_VAL, "to", END_TWEEN_VAL, "time", LOADER_TRANS_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeInOutQuad, "onupdate", "onUpdate"));
    }

    //UPDATE LOOP FOR MAIN ANIMATION
    private void onUpdate(float _currentValue)
    {
        // Step 0 fades the ground and WOF logo in and holds for 2 seconds. Step 1 fades WOF out
        // and waits 0.5. Step 2 fades the soap logo in and holds for 2. Step 3 fades soap and
        // ground out and starts the engine sounds. Step 4 fades in the RR logo and the loading
        // label. Step 5 swaps the loading label for the continue label.
        switch (mAnimState)
        {
            case 0:

                mPanelConcreteGround.transform.localPosition = Vector3.zero;
                mPanelConcreteGround.gameObject.SetActive(true);
                mPanelLogoWOF.transform.localPosition = Vector3.zero;
                mPanelLogoWOF.gameObject.SetActive(true);
                mPanelConcreteGround.GetComponent<UIPanel>().alpha = _currentValue;
                mPanelLogoWOF.GetComponent<UIPanel>().alpha = _currentValue;

                // A step moves on only when the value is exactly 1, so it never advances mid-fade;
                // LOADER_TRANS_TIME*4 holds the logo for 2 seconds.
                if (_currentValue == END_TWEEN_VAL)
                {
                    mAnimState++;
                    StartCoroutine(animNext(LOADER_TRANS_TIME*4));
                }
                break;

            case 1:

                // Subtracting from 1 turns the same 0-to-1 tween into a fade-out.
                mPanelLogoWOF.GetComponent<UIPanel>().alpha = END_TWEEN_VAL - _currentValue;

                if (_currentValue == END_TWEEN_VAL)
                {
                    mPanelLogoWOF.gameObject.SetActive(false);
                    mAnimState++;
                    StartCoroutine(animNext(LOADER_TRANS_TIME));
                }
                break;

            case 2:

                mPanelLogoSoap.transform.localPosition = Vector3.zero;
                mPanelLogoSoap.gameObject.SetActive(true);
                mPanelLogoSoap.GetComponent<UIPanel>().alpha = _currentValue;

                if (_currentValue == END_TWEEN_VAL)
                {
                    mAnimState++;
                    StartCoroutine(animNext(LOADER_TRANS_TIME*4));
                }
                break;

            case 3:

                mPanelLogoSoap.GetComponent<UIPanel>().alpha = END_TWEEN_VAL - _currentValue;
                mPanelConcreteGround.GetComponent<UIPanel>().alpha = END_TWEEN_VAL - _currentValue;

                if (_currentValue == END_TWEEN_VAL)
                {
                    mPanelLogoSoap.gameObject.SetActive(false);
                    mPanelConcreteGround.gameObject.SetActive(false);				
                    mAnimState++;
					StartCoroutine(animNext(LOADER_TRANS_TIME));
					SoundController.playSoundID(SoundMap.SoundID.SFX_TruckEngineStart);
                    SoundController.playSoundID(SoundMap.SoundID.SFX_LoopTruckEngineIdle);
                }
                break;

            case 4:

                mPanelLogoRR.transform.localPosition = Vector3.zero;
                mPanelLogoRR.gameObject.SetActive(true);
                mPanelLogoRR.GetComponent<UIPanel>().alpha = _currentValue;
                mLoadingLabel.GetComponent<UIPanel>().alpha = _currentValue;

                // Step 4 schedules no tween of its own; mLoadExternalCalled ensures the sponsor
                // load starts at most once, and the chain resumes only through OnGetWSResponse.
                if (_currentValue == END_TWEEN_VAL && !mLoadExternalCalled)
                {
                    mLoadExternalCalled = true;
                    StartCoroutine(loadSponsorsTexture(CONST.SPONSOR_TEXTURE_URL));
                }
                break;

            case 5:

                mLoadingLabel.GetComponent<UIPanel>().alpha = END_TWEEN_VAL - _currentValue;
                mContinueLabel.GetComponent<UIPanel>().alpha = _currentValue;

                if (_currentValue == END_TWEEN_VAL)
                {
                    // Clicks are ignored until this point, so the player cannot leave before the
                    // continue label is fully shown.
                    mAllowInteractions = true;
                    StartCoroutine(animMessageLabel(MESSAGE_TRANS_TIME));
                }
                break;
        }

    }

    //Handle message label tween
    private void onLabelAlphaUpdate(float _currentValue)
    {
        // The label tween always runs from 1 down to 0.3, so this branch fades the label from 1 to
        // 0.3.
        if (mAnimLabelIn) //go from 0 to 1
        {
            mContinueLabel.GetComponent<UIPanel>().alpha = _currentValue;

            if (_currentValue == INIT_LABEL_VAL)
            {
                mAnimLabelIn = false;
                StartCoroutine(animMessageLabel(MESSAGE_TRANS_TIME * 0.5f));
            }
        }
        else //go from 1 to 0
        {
            // Mirrors the value: a value of 1 gives alpha 0.3 and a value of 0.3 gives alpha 1, so
            // the label fades back up.
            mContinueLabel.GetComponent<UIPanel>().alpha = INIT_LABEL_VAL + (END_LABEL_VAL - _currentValue);

            // Each half ends when the value reaches 0.3, flips mAnimLabelIn and schedules the
            // other half 0.4 seconds later, so the pulse repeats for as long as the scene runs.
            if (_currentValue == INIT_LABEL_VAL)
            {
                mAnimLabelIn = true;
                StartCoroutine(animMessageLabel(MESSAGE_TRANS_TIME * 0.5f));
            }
        }

    }

    //load the external image as a texture
    private IEnumerator loadSponsorsTexture(string _imgURL)
    {
        bool imgError = false;
        WWW www = new WWW(_imgURL);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogWarning(www.error);
            imgError = true;
        }
        else
        {
            Debug.LogWarning("LOAD SUCCESS OF EXTERNAL SPONSORS TEXTURE");
        }

        if (!imgError)
        {
            // The texture is destroyed as soon as SplitTextures returns, so anything the splitter
            // keeps must be taken from it during that call.
            mLoadedSponsorTexture = new Texture2D(2048, 2048, TextureFormat.PVRTC_RGBA4, false);
            www.LoadImageIntoTexture(mLoadedSponsorTexture);
            mSponsorTextureSplitter.GetComponent<TextureSplitter>().SplitTextures(mLoadedSponsorTexture);
            Object.Destroy(mLoadedSponsorTexture);
        }

        // The web service request starts whether or not the sponsor image loaded, so a failed
        // download does not stall the splash.
        StartCoroutine(GameDataController.instance.GetInputFormData());
    }

    //React to the webService response
    private void OnGetWSResponse()
    {
        // Moves step 4 on to step 5 and starts its tween with no delay; this relies on the
        // response arriving while the state is 4.
        mAnimState++;
        StartCoroutine(animNext(INIT_TWEEN_VAL));
    }

    //Animator for the tranisition messages
    private IEnumerator animMessageLabel(float _delayTime = 0)
    {
        yield return new WaitForSeconds(_delayTime);
        iTween.ValueTo(gameObject, iTween.Hash("from", END_LABEL_VAL, "to", INIT_LABEL_VAL, "time", MESSAGE_TRANS_TIME, "onupdatetarget", gameObject, "ignoretimescale", true, "easetype", iTween.EaseType.easeInOutQuad, "onupdate", "onLabelAlphaUpdate"));
    }

    //when the user presses continue
    public void OnContinueClick(GameObject _sender = null)
    {
        if (!mAllowInteractions)
        {
            return;
        }

        TransitionOutScene();
    }

    //start the pretty UI transition out
    public void TransitionOutScene()
    {
        // hideAllPanels parked the transition panel at x 3000, so it is brought back to the origin
        // before its out animation.
        mPanelTransition.transform.localPosition = Vector3.zero;
        mPanelTransition.GetComponent<PanelTransition>().AnimOut(CONST.TRANS_PANEL_TIME);
    }

    public void OnTransPanelComplete()
    {
        // SceneToLoad must be set before the transition scene loads, because that scene reads it
        // to choose the next scene and then clears it.
        GameDataController.instance.SceneToLoad = CONST.GARAGE_SCENE;
        Application.LoadLevel(CONST.TRANS_SCENE);
    }

    //action when the app formally quits
    public void OnApplicationQuit()
    {
        dispose();
    }

    private void dispose()
    {
    }

    private static void devTrace(string _stringToTrace)
    {
        if (SHOW_TRACES)
        {
            Debug.Log(_stringToTrace);
        }
    }

}
