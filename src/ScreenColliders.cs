/*
 * Places three boundary colliders at the screen edges on start, from the world position of the
 * bottom-left screen corner.
 */
using UnityEngine;

public class ScreenColliders : MonoBehaviour {
    public BoxCollider topCollider;
    public BoxCollider leftCollider;
    public BoxCollider rightCollider;

    private void Start() {
        var _camPos = Camera.main.ScreenToWorldPoint(Vector3.zero);
        print(_camPos);

        leftCollider.center = Vector3.right * _camPos.x;
        // Mirrors the left x, so the right edge sits symmetric about x = 0.
        rightCollider.center = Vector3.right * -_camPos.x;
        topCollider.center = Vector3.forward * _camPos.y;
    }
}
