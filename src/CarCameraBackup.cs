/*
 * Alternative follow camera driven by serialized settings. InitGameCamera optionally caps the
 * frame rate and picks the target. LateUpdate then places the camera a fixed distance behind the
 * target along a damped yaw, damps its height separately, and looks at the target. It adds no
 * roll, shake or speed-based effects.
 */
using System;
using UnityEngine;

public class CarCameraBackup : MonoBehaviour
{
    public static CarCameraBackup instance;
    public int LockFPSTo = 30;
    public Transform target;
    private Transform target_cache;
    public OutsideCameraSettings GameCameraSettings;
    public DynamicFoVSettings DynamicFOVSettings;

    /// <summary>
    /// 初始化实时赛车相机跟随目标
    /// </summary>
    public void InitGameCamera() {
        // A value of zero or below leaves Application.targetFrameRate unchanged.
        if (LockFPSTo > 0) {
            Application.targetFrameRate = LockFPSTo;
        }
        target = GameManager.currentCar.onSceneItems[1].Value.target.transform;
    }
    /// <summary>
    /// 唤醒单例
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    void LateUpdate()
    {
        // A null target keeps the last cached one, so ProcessCameraAction still runs but returns
        // at its own null check.
        if (target_cache != target && target != null) {
            target_cache = target;
        }
        if (target_cache != null) {
            ProcessCameraAction();
        }
    }

    private void ProcessCameraAction() {
        if (target != null) {
            // CameraAngle offsets the yaw from the target's heading; an offset of 180 would put
            // the camera in front of the target.
            float cameraAngle = target.eulerAngles.y + GameCameraSettings.CameraAngle;
            float currentRotationAngle = transform.eulerAngles.y;
            float wantedHeight = target.position.y + GameCameraSettings.Height;
            float currentHeight = transform.position.y;
            // The lerp factor is damping times frame time; RotationDamping 2 at 30 frames per
            // second moves about 6.7% of the remaining angle each frame.
            currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, cameraAngle, GameCameraSettings.RotationDamping * Time.deltaTime);
            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, GameCameraSettings.HeightDamping * Time.deltaTime);
            Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

            Vector3 position = (target.position - (currentRotation * Vector3.forward * GameCameraSettings.Distance));
            // Height is damped on its own and replaces the y of the orbit position.
            position.y = currentHeight;

            transform.position = position;
            transform.LookAt(target);
        }
    }

    [Serializable]
    public class OutsideCameraSettings
    {
        public float CameraAngle = 0.0f;
        public float Distance = 9.0f;
        public float Height = 3.0f;
        public float HeightDamping = 3.5f;
        public float RotationDamping = 2.0f;
    }

    [Serializable]
    public  class DynamicFoVSettings
    {
        public AnimationCurve ActionFovEffectCurve;
        public bool Enabled = true;
        public float StartSpeed = 20.0f;
        public float MaxSpeed = 250.0f;
        public float MinFov = 60.0f;
        public float MaxFov = 70.0f;
    }

}
