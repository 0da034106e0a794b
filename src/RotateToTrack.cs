/*
 * Aligns an object with the ground under its front and back markers by raycasting down onto the
 * ground layer. It tilts the object about z to match the slope and centres it between the two
 * hits; if either ray misses, it falls back to z 180 with x and y zeroed.
 */
using UnityEngine;

public class RotateToTrack : MonoBehaviour
{

    public Transform frontOfObject;
    public Transform backOfObject;

    public void RotateObjectToTrack()
    {
        Vector3 frontHitPos = Vector3.zero;
        Vector3 backHitPos = Vector3.zero;

        bool success = true;
        // Only colliders on the ground layer are hit.
        int layerMask = 1 << CONST.GROUND_COL_LAYER;

        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(frontOfObject.position + new Vector3(0, 20, 0), Vector3.down, out hit, 3000, layerMask))
        {
            frontHitPos = hit.point;
        }
        else
        {
            success = false;
        }

        if (Physics.Raycast(backOfObject.position + new Vector3(0, 20, 0), Vector3.down, out hit, 3000, layerMask))
        {
            backHitPos = hit.point;
        }
        else
        {
            success = false;
        }

        //if the truck is way the hell off the track, dont rotate
        //just make sure the rotation is ont upside down
        Vector3 rotateTo = new Vector3(0, 0, 180);

        if (success)
        {
            // Vector3.Angle is unsigned, so the next check supplies the sign: a back hit at
            // (0,0,0) and a front hit at (4,3,0) give 36.87, which stays positive because the
            // front is higher.
            float angle = Vector3.Angle(new Vector3(1f, 0f, 0f), frontHitPos - backHitPos);
            if (frontHitPos.y < backHitPos.y)
            {
                angle = -angle;
            }
            Vector3 rotate = transform.rotation.eulerAngles;
            rotate.z = angle;

            rotateTo = rotate;

            transform.position = backHitPos + (frontHitPos - backHitPos) / 2;
        }

		// When the front is left of the back, the angle is measured from +X on the far side, so
		// 180 is subtracted: 143.13 becomes -36.87, and in the fallback 180 becomes 0.
		if(frontOfObject.position.x < backOfObject.position.x)
		{
			rotateTo.z -= 180;
		}
		
        transform.rotation = Quaternion.Euler(rotateTo);
    }

}
