// Stand-in for the Standard Assets MouseOrbit camera script: a one-finger drag orbits the camera round its target, which it keeps looking at.
using UnityEngine;

public class MouseOrbit : MonoBehaviour
{
    public Transform target;
    public float xSpeed = 0.5f;

    void LateUpdate()
    {
        if (target == null) return;
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
            transform.RotateAround(target.position, Vector3.up, Input.GetTouch(0).deltaPosition.x * xSpeed);
        transform.LookAt(target);
    }
}
