/*
 * Makes the camera trail the object named Chassis from behind and above during FixedUpdate. It
 * pulls back further as the truck's distance from the track grows, and it stops following once the
 * game scene reports the track finished.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    private static readonly bool SHOW_TRACES = true;

    public static CameraFollow instance;

    private static readonly float cameraSpeedXY = 0.5f;
    private static readonly float cameraSpeedZ = 0.08f;
    private static readonly float offsetMultiplier = 0.4f;

    private static readonly float camXOffset = 0;
    private static readonly float camYOffset = 5.5f;
    private static readonly float camZOffset = 17.5f;

    private Transform mTransToFollow;
    private Vector3 lastPos;

    private Vector3 offset, targetPos, currentOffset;

    // Use this for initialization
    private void Start()
    {
        instance = this;
        Init();
    }

    public void Init()
    {
        mTransToFollow = GameObject.Find("Chassis").transform;
        // Because the chassis position is added and then subtracted, the offset works out to (0,
        // 5.5, 17.5 minus the chassis z); a chassis at (10, 2, -3) gives (0, 5.5, 20.5).
        offset = new Vector3(camXOffset + mTransToFollow.position.x, camYOffset + mTransToFollow.position.y, camZOffset) - mTransToFollow.position;
    }

    //fixed update
    private void FixedUpdate()
    {
        //camera follows the truck
        if (!SceneControllerGame.instance.mFinishedTrack)
        {
			if (mTransToFollow != null)
			{
	            targetPos = mTransToFollow.position + offset;
	
	            // currentOffset starts at zero and moves 8% per step toward the offset direction
	            // scaled by 0.4 times the truck's track distance.
	            currentOffset = Vector3.Lerp(currentOffset, Vector3.Normalize(offset) * SceneControllerGame.instance.mTruckBehaviour.mDistanceFromTrack * offsetMultiplier, cameraSpeedZ);
	
	            targetPos += currentOffset;
	
	            // The camera then covers half the remaining gap to the target on each physics
	            // step.
	            transform.position = Vector3.Lerp(transform.position, targetPos, cameraSpeedXY);
			}
        }

    }

    private static void devTrace(string _stringToTrace)
    {
        if (SHOW_TRACES)
        {
            Debug.Log(_stringToTrace);
        }
    }
}
