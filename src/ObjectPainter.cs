/*
 * Holds inspector settings only: the object to paint, a uniform-scale flag, and min and max
 * rotation and scale vectors.
 */
using UnityEngine;

public class ObjectPainter : MonoBehaviour
{
    public GameObject objectToPaint;

    public bool uniformScale;

    public Vector3 minRotation = Vector3.zero;
    public Vector3 maxRotation = Vector3.zero;

    public Vector3 minScale = new Vector3(1, 1, 1);
    public Vector3 maxScale = new Vector3(1, 1, 1);

}
