/*
 * Orbits this object around a target through touch drags, with speed that builds up while dragging
 * and fades out after release. InitTarget takes the main menu's current car as the pivot, enables
 * the component and turns on the 3dback node. Update acts only while the last UI raycast hit an
 * object named carBoxCollider, and it keeps the pitch between yMinLimit and yMaxLimit.
 */
using System;
using UnityEngine;
public class RotateTarget : MonoBehaviour {
    public ControlType controlType;
    public Transform rotTarget;
    private float currentXSpeed;
    private float currentYSpeed;
    public float yMinLimit = 10f;
    public float yMaxLimit = 80f;
    public float rotSpeed = 20f;
    public float rotSpeedFactor = 0.95f;
    public void InitTarget() {
        // The setup runs only while the component is disabled, so later calls do nothing.
        if(!enabled) {
            rotTarget = MainMenuUICtrl.instance.curCar.transform;
            enabled = true;
            MainMenuUICtrl.instance["3dback"].Set(true);
        }
    }
    void Update() {
        if(UICamera.lastHit.collider == null || !UICamera.lastHit.collider.name.Equals("carBoxCollider")) {
            return;
        }
        if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved) {
            // Each frame the speed moves toward the drag rate by 0.5 × deltaTime of the gap, so it
            // builds up over several frames. Vertical speed uses half the rate, with the sign
            // inverted.
            currentXSpeed = Mathf.Lerp(currentXSpeed, rotSpeed * (Input.GetTouch(0).deltaPosition.x / Time.deltaTime), 0.5f * Time.deltaTime);
            currentYSpeed = Mathf.Lerp(currentYSpeed, -rotSpeed * 0.5f * (Input.GetTouch(0).deltaPosition.y / Time.deltaTime), 0.5f * Time.deltaTime);
            // At either pitch limit, 10 or 80 degrees by default, vertical speed is zeroed when
            // the drag would push further past that limit.
            if(transform.localEulerAngles.x <= yMinLimit) {
                if(Input.GetTouch(0).deltaPosition.y >= 0) {
                    currentYSpeed = 0;
                }
            }
            else if(transform.localEulerAngles.x >= yMaxLimit) {
                if(Input.GetTouch(0).deltaPosition.y <= 0) {
                    currentYSpeed = 0;
                }
            }
        }
        else {
            // With no drag, both speeds decay toward zero, and vertical motion stops outright at
            // either limit.
            currentXSpeed = Mathf.Lerp(currentXSpeed, 0, 1f * Time.deltaTime);
            currentYSpeed = Mathf.Lerp(currentYSpeed, 0, 1f * Time.deltaTime);
            if(transform.localEulerAngles.x <= yMinLimit) {
                currentYSpeed = 0;
            }
            else if(transform.localEulerAngles.x >= yMaxLimit) {
                currentYSpeed = 0;
            }
        }
        // Yaw turns around the target's up axis and pitch around this object's own right axis,
        // both through the target's position.
        transform.RotateAround(rotTarget.position, rotTarget.up, Time.deltaTime * currentXSpeed);
        transform.RotateAround(rotTarget.position, transform.right, Time.deltaTime * currentYSpeed);
    }
}
