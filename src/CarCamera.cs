/*
 * Keeps the main camera behind and above a follow target every LateUpdate. On top of that it adds
 * roll while turning, rotation lag that changes with drifting, and height that changes with the
 * car's pitch, and FixedUpdate adds a shake that dies away. InitGameCamera must run first, because
 * it sets the target and copies distance, height and field of view from the selected car's data.
 * It also stores the base height that the height logic returns to. Most per-frame inputs are flags
 * read from GameManager.currentCar.
 */
using System;
using UnityEngine;

public class CarCamera : MonoBehaviour{
	/// <summary>
	/// Set in Awake; CarNPCCtrl sets shake through it and CarCtrl retargets the camera through it
	/// after rebirth.
	/// </summary>
	public static CarCamera instance;
	
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	public float rotationZDamping = 2.5f;
	/// <summary>
	/// Current roll in degrees, kept between frames so it ramps instead of jumping.
	/// </summary>
	private float tempRotationZ;
	private float speedRate = 1.0f;
	public Transform target;
	private float wantedRotationAngle;
	private float wantedHeight;
	private float currentRotationAngle;
	private float currentHeight;
	private Quaternion currentRotation;
	private int tempSpeed;
	public float shake = 0.5f;
	public bool shakeSwitch;

	private float targetHeight;
	private float tempHeight;
	public float targetDistance;
	private int temp;
	private float maxHeight;

	/// <summary>
	/// 初始化实时赛车相机跟随目标
	/// </summary>
	public void InitGameCamera(){
		target = GameManager.currentCar.onSceneItems[1].Value.target.transform;
		distance = GameManager.stCarInfo.cameradistance;
		height = GameManager.stCarInfo.cameraheight;
		Camera.main.fieldOfView = GameManager.stCarInfo.camerafov;
		// Only UpdateCameraDistanceBySpeed reads this, to scale tempSpeed; it stays 1 when the
		// car's top speed is 200 or less.
		speedRate = GameManager.currentCar.maxSpeed > 200 ? 200 / GameManager.currentCar.maxSpeed : 1.0f;
		// Base height that UpdateCameraHeight drifts back to once the car stops pointing downward.
		tempHeight = height;
		targetDistance = distance + 0.5f;
	}

	/// <summary>
	/// 唤醒单例
	/// </summary>
	private void Awake(){
		instance = this;
	}

	/// <summary>
	/// 相机跟随
	/// </summary>
	void LateUpdate(){
		if (target != null){
			wantedRotationAngle = target.eulerAngles.y;
			wantedHeight = target.position.y + height;
			currentRotationAngle = transform.eulerAngles.y;
			currentHeight = transform.position.y;
			// The lerp factor is damping times frame time, so each frame the camera covers that
			// fraction of the remaining yaw; a lower rotationDamping means more lag.
			currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
			currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);
			currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

			// The camera sits distance units behind the target along the damped yaw, and its
			// vertical position is set straight to wantedHeight.
			transform.position = target.position;
			transform.position -= currentRotation * Vector3.forward * distance;
			transform.position = new Vector3(transform.position.x, wantedHeight, transform.position.z);

			// These change roll, damping and height for later frames before LookAt aims the camera
			// at the target.
			UpdateCameraRotationZ();
			DynamicCameraRotationDamping();
			UpdateCameraHeight();

			transform.LookAt(target);
			tempSpeed = GameManager.currentCar.tempSpeed;
		}
	}
	
	/// <summary>
	/// 相机位置抖动
	/// </summary>
	private void FixedUpdate(){
		if (shakeSwitch){
			// x falls in [-shake, shake] and y in [-shake, 0], set on the main camera's local
			// position.
			Camera.main.transform.localPosition = new Vector3(UnityEngine.Random.Range(0f, shake * 2.0f) - shake, UnityEngine.Random.Range(0f, shake * 1.0f) - shake, 0);
			// Divides by 1.05 each physics step, so starting from 0.5 it drops below 0.05 after 48
			// steps. The amplitude then resets to 0.5, whatever value a caller had set.
			shake /= 1.05f;
			if (shake < 0.05){
				shake = 0.5f;
				shakeSwitch = false;
			}
		}
	}

	/// <summary>
	/// 随着速度变化改变相机高度(已弃用)
	/// </summary>
	private void DynamicCameraHeight(){
		if (GameManager.currentCar.isUpSlope && MainGameUICtrl.speed >= 300){
			temp = 500 - MainGameUICtrl.speed;
			// Example: a speed of 350 gives temp 150 and remainder 0, so maxHeight is 0.3 + 4 ×
			// 0.18 = 1.02.
			maxHeight = 0.3f + ((4 - (temp % 50)) * 0.18f);
			if (height < maxHeight){
				height += 0.02f;
			}
		}
		else if (!GameManager.currentCar.isUpSlope || !GameManager.currentCar.isDownSlope){
			if (height >= 0.3f){
				height = 0.3f;
			}
		}
	}

	/// <summary>
	/// 根据漂移状态设置相机反应阻尼
	/// </summary>
	private void DynamicCameraRotationDamping(){
		// Drifting lowers the damping toward 2 at 2 per second, so the camera swings round more
		// slowly; otherwise the damping recovers toward 6. The bound is checked before the step,
		// so the value can pass it by one frame's change.
		if (GameManager.currentCar.isDrift && rotationDamping > 2.0f){
			rotationDamping -= 2.0f * Time.deltaTime;
		}
		else if (!GameManager.currentCar.isDrift && rotationDamping < 6.0f){
			rotationDamping += 2.0f * Time.deltaTime;
		}
	}

	/// <summary>
	/// 左右摇摆相机Z轴角度
	/// </summary>
	private void UpdateCameraRotationZ(){
		if (!GameManager.isGaming) return;
		// Roll moves 2.5 degrees per second toward -rotationZDamping when turning left and toward
		// +rotationZDamping when turning right. Left wins if both flags are set.
		if (GameManager.currentCar.isTurningLeft && tempRotationZ >= -rotationZDamping){
			tempRotationZ -= 2.5f * Time.deltaTime;
		}
		else if (GameManager.currentCar.isTurningRight && tempRotationZ <= rotationZDamping){
			tempRotationZ += 2.5f * Time.deltaTime;
		}
		else if (!GameManager.currentCar.isTurningLeft && !GameManager.currentCar.isTurningRight){
			// With no turn, roll eases back at the same rate and snaps to 0 inside ±0.1 degrees,
			// so it never oscillates around zero.
			if (tempRotationZ > 0.1f){
				tempRotationZ -= 2.5f * Time.deltaTime;
			}
			else if (tempRotationZ < -0.1f){
				tempRotationZ += 2.5f * Time.deltaTime;
			}
			else{
				tempRotationZ = 0;
			}
		}

		Camera.main.transform.localEulerAngles = new Vector3(0, 0, tempRotationZ);
	}

	/// <summary>
	/// 根据速度跟着相机距离
	/// </summary>
	private void UpdateCameraDistanceBySpeed(){
		tempSpeed = (int)(tempSpeed * speedRate);
		if (tempSpeed >= 0 && tempSpeed <= 200){
			// Cubic of distance against scaled speed: 0 gives about 2.66, and 100 gives 0.68 -
			// 1.91 + 1.49 + 2.66 ≈ 2.92. Speeds outside 0 to 200 leave distance unchanged.
			distance = (float)(0.00000068 * Mathf.Pow(tempSpeed, 3) - 0.000191 * Mathf.Pow(tempSpeed, 2) + 0.01492 * tempSpeed + 2.6602188335);
		}
	}

	/// <summary>
	/// 跳跃高空测试
	/// </summary>
	private void UpdateCameraHeight(){
		if (!GameManager.isGaming) return;
		if (GameManager.currentCar.transform.forward.y <= 0){
			// Nose-down pitch raises the goal height; for example, a forward y of -0.2 puts it 1
			// unit above the base. Height then climbs at 0.5 per second until it gets there.
			targetHeight = tempHeight + -GameManager.currentCar.transform.forward.y * 5;
			if (height < targetHeight){
				height += 0.5f * Time.deltaTime;
			}
		}
		else{
			targetHeight = tempHeight;
			// When the nose points up, height falls at 0.5 per second while it is at or above the
			// base, so it can end up to one step below the base.
			if (height >= targetHeight){
				height -= 0.5f * Time.deltaTime;
			}
		}
	}
}
