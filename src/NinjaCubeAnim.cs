/*
 * Caches the transform at start, then stores its starting local scale and a fixed target scale of
 * (1, 0.85, 1.25).
 */
using UnityEngine;

public class NinjaCubeAnim : MonoBehaviour {

    private Transform myTransform;

    Vector3 from;
    Vector3 to;

    Vector3 actualtarget = Vector3.zero;

    void Start () {
        myTransform = transform;

        from = myTransform.localScale;
        to = new Vector3(1, .85f, 1.25f);
        actualtarget = to;
    }

    void Update () {
    }
}
