/*
 * Acts as a stop between scenes. It makes sure GameDataController exists and releases unused
 * assets, then loads the scene named in SceneToLoad, or the garage scene when none is set.
 */
using UnityEngine;

public class SceneControllerTransition : MonoBehaviour
{
    private static readonly bool SHOW_TRACES = true;

    public static SceneControllerTransition instance;
    private GameObject mDataController;
	
    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    // Use this for initialization
    private void Start()
    {
        instance = this;

        mDataController = GameObject.Find("GameDataController");
        if (mDataController == null)
        {
            mDataController = (GameObject)GameObject.Instantiate(Resources.Load("gameData/GameDataController"));
            mDataController.name = "GameDataController";
            mDataController.GetComponent<GameDataController>().Init();
        }

        //Cleanup memory
        Resources.UnloadUnusedAssets();
		
        if(GameDataController.instance.SceneToLoad == null){
			Application.LoadLevel(CONST.GARAGE_SCENE);
        }
		else{
			Application.LoadLevel(GameDataController.instance.SceneToLoad);
			// Clearing SceneToLoad means the next pass through this scene defaults to the garage
			// unless a caller sets it again, as OnTransPanelComplete does.
			GameDataController.instance.SceneToLoad = null;
		}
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
