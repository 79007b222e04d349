/*
 * Drives the player's car. Update reads input and tracks progress along the waypoints. It also
 * toggles the shadow when airborne and updates wheels and gears. FixedUpdate applies friction,
 * drag, drift effects and engine power, computes the displayed speed and applies throttle and
 * steering. CarCamera and CarNPCCtrl read this car's turning, drift, speed and invincibility
 * state. Death runs CarDestroy, which pauses the game behind a purchase box; RebornCallBack then
 * resumes and restores the car, while CancleRebornCallBack fails the race and disables this
 * component.
 */
using System;
using System.Collections;
using UnityEngine;

public class CarCtrl : CarBase
{
    public bool isInvincible = false;
    public bool isDiedByTruck;
    [HideInInspector]
    public bool isTurningLeft;
    [HideInInspector]
    public bool isTurningRight;
    private Transform wayPoint;
    private float driftStartTime;
    private float driftStartTotalTime;
    private float driftEndTime;
    private float driftEndTotalTime;
    /// <summary>
    /// Divides the steering step: 45 at displayed speeds of 100 or less, 1 above that, so steering
    /// builds 45 times more slowly at low speed.
    /// </summary>
    private float inputRate = 1.0f;

    public AudioSource runningBgm;

    /// <summary>
    /// 更新
    /// </summary>
    void Update()
    {
        if (!GameManager.isGaming) return;
        // Local-space velocity; z is forward speed, used by the wheel, gear and physics steps
        // below.
        relativeVelocity = transform.InverseTransformDirection(rigidbody.velocity);

        // One-shot boost: the flag is cleared right after UseNOS so it fires only once.
        if (openningSpeedUp) { UseNOS(); openningSpeedUp = false; }
        GetInput();
        CheckInverseDirection();
        ShadowControl();
        CheckCarOnAir();
        UpdateWheelGraphics(relativeVelocity);
        UpdateGear(relativeVelocity);
    }

    /// <summary>
    /// 车辆移动
    /// </summary>
    void FixedUpdate()
    {
        if (!GameManager.isGaming) return;
        relativeVelocity = transform.InverseTransformDirection(rigidbody.velocity);
        UpdateFriction(relativeVelocity);
        UpdateDrag(relativeVelocity);
        UpdateCenterOfMass();
        DriftEffect();
        CalculateEnginePower(relativeVelocity);
        //播放车速
        tempSpeed = relativeVelocity.z >= 0.0f ? (int)(CarTools.ConvertMetersPerSecondToMilesPerHour(relativeVelocity.z) * 2.41f) : 0;
        UpdateSpeedSound();
        // Set after tempSpeed so the next GetInput uses this step's speed.
        inputRate = tempSpeed <= 100.0f ? 45.0f : 1.0f;
        MainGameUICtrl.instance.ShowGameSpeed(tempSpeed);
        ApplyThrottle(canDrive, relativeVelocity);
        ApplySteering(canSteer, relativeVelocity);
    }

    /// <summary>
    /// 初始化Local车辆
    /// </summary>
    public void InitCar() {
        SetUpCar();
        // Always placed at spawn point 0, using local position and angles.
        transform.localPosition = SpawnPointManager.instance.spawnPoints[0].position;
        transform.localEulerAngles = SpawnPointManager.instance.spawnPoints[0].eulerAngles;
        TargetIconCtrl.OpenTargetIcon(GameManager.instance["minimaproot"].target.gameObject, this);

        // CarNPCCtrl checks this tag on contact, while CarCollider checks the object's name.
        tag = "Car";
        gameObject.layer = LayerMask.NameToLayer("Car");
        //改变车辆颜色
        SysCarLowModelColorSettings cls = CarColorSettingManager.InitCarLowModelColorSetting(GameManager.stCarInfo.id);
        string[] cs = new string[] { cls.color1, cls.color2, cls.color3, cls.color4, cls.color5 };
        // Map id 1 forces colour index 4 instead of the colour stored for the car.
        if (GameManager.stMapInfo.id == 1) {
            Tools.ChangeCarLowModelColor(gameObject, GameManager.dyCarInfo, cs, 4);
        }
        else {
            Tools.ChangeCarLowModelColor(gameObject, GameManager.dyCarInfo, cs, GameManager.dyCarInfo.color);
        }
        
        Tools.SaveCarColorAndLight(this);
        gameObject.AddComponent<CarCollider>();
    }


    private void GetInput() {
        if (isDead) return;
        // Throttle is reset to a constant 0.5 each frame, so it does not depend on input.
        throttle = 0.5f;
        if (Input.GetKey(KeyCode.A) || isTurningLeft) {
            this["roundaxis"].target.transform.localPosition = new Vector3(-roundaxisx, 0, roundaxisz);
            if (steer >= -maxTurnSpeed) {
                if (steer >= 0) {
                    // Reversing direction first jumps steer to -startTurnSpeed, so a left turn
                    // starts from a set value rather than ramping through zero. The limit is
                    // checked before the step, so steer can pass -maxTurnSpeed by one step.
                    steer = -startTurnSpeed;
                }
                steer -= addTurnSpeed / inputRate;
            }
            // The body leans at lean degrees per second until its z angle, as returned by
            // CarTools.ConvertAngle, reaches minLean.
            if (CarTools.ConvertAngle(this["body"].target.transform.localEulerAngles.z) >= minLean) {
                this["body"].target.transform.Rotate(Vector3.forward * Time.deltaTime * -lean);
            }
        }
        else if (Input.GetKey(KeyCode.D) || isTurningRight) {
            this["roundaxis"].target.transform.localPosition = new Vector3(roundaxisx, 0, roundaxisz);
            if (steer <= maxTurnSpeed) {
                if (steer <= 0) {
                    steer = startTurnSpeed;
                }
                steer += addTurnSpeed / inputRate;
            }
            if (CarTools.ConvertAngle(this["body"].target.transform.localEulerAngles.z) <= maxLean) {
                this["body"].target.transform.Rotate(Vector3.forward * Time.deltaTime * lean);
            }
        }
        else {
            steer = 0;
            // With no input, steer clears at once and the body leans back toward level at the same
            // rate. Once the angle is inside (minLean/10, maxLean/10), it snaps to zero.
            if (CarTools.ConvertAngle(this["body"].target.transform.localEulerAngles.z) < (minLean / 10) || CarTools.ConvertAngle(this["body"].target.transform.localEulerAngles.z) > (maxLean / 10)) {
                this["body"].target.transform.Rotate(Vector3.forward * Time.deltaTime * lean * -Mathf.Sign(CarTools.ConvertAngle(this["body"].target.transform.localEulerAngles.z)));
            }
            else {
                this["body"].target.transform.localEulerAngles = Vector3.zero;
            }
        }
    }

    private void UpdateTurnSpeed() {
        // Ramps by 1 per second between 1 and 1.35 as the car enters or leaves a curve road. The
        // bound is checked before the step, so the value can overshoot by one frame's change.
        if (isCurveRoad && turnCorrectedTurnSpeed < 1.35f) {
            turnCorrectedTurnSpeed += Time.deltaTime;
        }
        else if (!isCurveRoad && turnCorrectedTurnSpeed > 1.0f) {
            turnCorrectedTurnSpeed -= Time.deltaTime;
        }
    }

    private void UpdateTurnRadius() {
        // Same ramp pattern for the turn radius, between 1 and 3.
        if (isCurveRoad && correctedTurnRadius < 3.0f) {
            correctedTurnRadius += Time.deltaTime;
        }
        else if (!isCurveRoad && correctedTurnRadius > 1.0f) {
            correctedTurnRadius -= Time.deltaTime;
        }
    }

    private void UpdateTurnDrag() {
        // Drag jumps straight to 1.5 on curve roads and to 0 elsewhere, with no ramp.
        if (isCurveRoad && rigidbody.drag <= 1.5f) {
            rigidbody.drag = 1.5f;
        }
        else if (!isCurveRoad && rigidbody.drag > 0f) {
            rigidbody.drag = 0f;
        }
    }


    private void UpdateCenterOfMass() {
        // Pins the centre of mass low each physics step; the comparison skips the assignment when
        // it already matches.
        if (rigidbody.centerOfMass != new Vector3(0, 0.1f, 0)) {
            rigidbody.centerOfMass = new Vector3(0, 0.1f, 0);
        }
    }

    /// <summary>
    /// 车引擎音效随着速度的变化改变
    /// </summary>
    private void UpdateSpeedSound() {
        if (runningBgm != null) {
            // Pitch runs from 0.5 at rest to about 1.3 at maxSpeed; half of top speed gives 0.9.
            // The float casts avoid integer division.
            runningBgm.pitch = 0.5f + 0.79999995f * ((float)tempSpeed / (float)maxSpeed);
        }
    }

    /// <summary>
    /// 检测玩家车辆提前行驶的距离
    /// </summary>
    private void CheckInverseDirection() {
        wayPoint = WayPointManager.instance.GetClosestWP(WayPointManager.instance.wayPointArray, transform.position);
        relativeWPPosition = transform.InverseTransformPoint(wayPoint.position);
        // Waypoint names must parse as integers; they are treated as 1-based positions, as the
        // nextWPIndex - 1 lookup below shows.
        nearestWPIndex = int.Parse(wayPoint.name);
        if (nearestWPIndex == WayPointManager.instance.wayPointArray.Length) {
            nearestWPIndex = 1;
            lap = 1;
        }
        // A waypoint ahead of the car is the next target; otherwise the one after it is.
        // tempWPIndex is the ranking value CarCompare uses, and it gets one array length added
        // when the next target wraps to 1.
        if (relativeWPPosition.z > 0.0f) {
            nextWPIndex = nearestWPIndex;
            tempWPIndex = nextWPIndex;
        }
		else {
			nextWPIndex = nearestWPIndex + 1;
			tempWPIndex = nextWPIndex;
			if(nextWPIndex == 1) {
				tempWPIndex += WayPointManager.instance.wayPointArray.Length;
			}
		}
		if (nextWPIndex > WayPointManager.instance.wayPointArray.Length) {
            nextWPIndex = 1;
        }
        else if (nextWPIndex == 0) {
            nextWPIndex = 1;
        }
        // Progress only moves forward, and by fewer than 5 waypoints at a time. For example, with
        // currentWPIndex 10, a nearest index of 13 is accepted, while 16 is ignored but still
        // resets the recovery timer.
        if (nearestWPIndex >= currentWPIndex || nearestWPIndex == 1) {
            if (nearestWPIndex < currentWPIndex + 5 || nearestWPIndex == 1) {
                currentWPIndex = nearestWPIndex;
            }
            recoverStartTime = 0.0f;
            autoRecoverTime = 0.0f;
            MainGameUICtrl.instance.ShowWarningInfo(false);
        }
        else {
            // The nearest waypoint is behind the recorded progress. Between 1.5 and 2 seconds of
            // this the warning shows; after 2 seconds the car is recovered and progress is reset
            // to the nearest waypoint. recoverStartTime at 0 means no timer is running.
            if (recoverStartTime == 0) {
                recoverStartTime = Time.time;
            }
            autoRecoverTime = Time.time - recoverStartTime;
            if (autoRecoverTime >= 1.5f && autoRecoverTime <= 2.0f) {
                MainGameUICtrl.instance.ShowWarningInfo(true);
            }
            else if (autoRecoverTime > 2.0f) {
                RecoverCar();
                currentWPIndex = nearestWPIndex;
                recoverStartTime = 0.0f;
                autoRecoverTime = 0.0f;
                MainGameUICtrl.instance.ShowWarningInfo(false);
            }
        }
        // Forward distance to the next waypoint, which CarCompare sorts ascending.
        distance = transform.InverseTransformPoint(WayPointManager.instance.wayPointArray[nextWPIndex - 1].position).z;
    }


    private void DriftEffect() {
        if (isTurningLeft || isTurningRight) {
            driftEndTime = 0;
            driftEndTotalTime = 0;
            // Times are 0 when idle. Holding a turn for 0.5 seconds at a displayed speed of 100 or
            // more starts a drift.
            if (driftStartTime == 0) {
                driftStartTime = Time.time;
            }
            driftStartTotalTime = Time.time - driftStartTime;
            if (driftStartTotalTime >= 0.5f && !isDrift && tempSpeed >= 100) {
                GameManager.currentCar.Drift();
            }
            if (isDrift) {
                // While drifting, energy builds at 0.08 per second times the bonus, or 0.04 on
                // curve roads. For example, a 2-second drift on a straight with bonus 1 adds 0.16.
                MainGameUICtrl.instance.ShowGameEnergybar(isCurveRoad ? Time.deltaTime * 0.04f * energyPassiveBonus : Time.deltaTime * 0.08f * energyPassiveBonus);
            }
        }
        else if (!isTurningLeft && !isTurningRight) {
            if (isDrift) {
                // Releasing the turn while drifting triggers the drift boost. If isDrift is still
                // set 0.3 seconds after release, the drift effect is torn down.
                CarDrifting();
            }
            driftStartTime = 0;
            driftStartTotalTime = 0;
            if (driftEndTime == 0) {
                driftEndTime = Time.time;
            }
            driftEndTotalTime = Time.time - driftEndTime;
            if (driftEndTotalTime >= 0.3f && isDrift) {
                StartCoroutine(EffectManager.DestroyDriftEffect());
            }
            if (!isDrift) {
                // Once the drift is over, any leftover effect and sound objects are destroyed and
                // the shared references cleared.
                if (EffectManager.drift != null) {
                    Destroy(EffectManager.drift);
                    EffectManager.drift = null;
                }
                if (EffectManager.driftBgm != null) {
                    Destroy(EffectManager.driftBgm);
                    EffectManager.driftBgm = null;
                }
            }
        }
    }

    /// <summary>
    /// 检测车辆离地时不应该显示阴影
    /// </summary>
    private void ShadowControl() {
        if (CheckCarOnGround()) {
            this["shadow"].Set(true);
        }
        else {
            this["shadow"].Set(false);
            // Leaving the ground ends the drift effect and clears all drift timers, so a drift
            // cannot carry on through a jump.
            if (isDrift) {
                StartCoroutine(EffectManager.DestroyDriftEffect());
                driftStartTime = 0;
                driftStartTotalTime = 0;
                driftEndTime = 0;
                driftEndTotalTime = 0;
            }
        }
    }

    private float hpRate;
    public void OnHPChange() {
        if (GameManager.isGaming) {
            // Float casts avoid integer division of the hit points.
            hpRate = (float)curHp / (float)maxHp;
            if (hpRate > 0.7f) {
                // 生命值大于70%不显示警报
                NGUITools.SetActive(MainGameUICtrl.instance["hpwarning"].target.gameObject, false);
            }
            else if (hpRate <= 0.7f && hpRate >= 0.2f) {
                NGUITools.SetActive(MainGameUICtrl.instance["hpwarning"].target.gameObject, true);
                // Alpha rises linearly as health falls. At 0.45 the range runs from 162.5/255 ≈
                // 0.64 to 112.5/255 ≈ 0.44. At 0.2 it reaches 1 and about 0.804, which matches the
                // fixed values below.
                MainGameUICtrl.instance["hpwarning"].target.GetComponent<TweenAlpha>().from = (70f + (185f * (0.7f - hpRate) / 0.5f)) / 255f;
                MainGameUICtrl.instance["hpwarning"].target.GetComponent<TweenAlpha>().to = (20f + (185f * (0.7f - hpRate) / 0.5f)) / 255f;
            }
            else {
                NGUITools.SetActive(MainGameUICtrl.instance["hpwarning"].target.gameObject, true);
                MainGameUICtrl.instance["hpwarning"].target.GetComponent<TweenAlpha>().from = (1f);
                MainGameUICtrl.instance["hpwarning"].target.GetComponent<TweenAlpha>().to = (0.804f);
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.name.Contains("CarAI"))
        {
            StartCoroutine(CarLock());
        }
    }


    /// <summary>
    /// 车辆漂移(策划主动取消车辆的漂移效果)
    /// </summary>
    public void CarDrifting() {
        DriftSpeedUp();
    }

    public override IEnumerator CarDestroy() {
        // The isDead guard makes the death sequence run once per life.
        if (GameManager.isGaming && !isDead) {
            GameAudioManager.PlayAudio("game_crash_destroy_player");
            CarDead();
            MainGameUICtrl.instance["mask"].Set(true);
            yield return new WaitForSeconds(2.0f);
            if(MiniMapManager.minimapCamera != null) {
                // Depth 0 here is restored to 1 in Reborn.
                MiniMapManager.minimapCamera.depth = 0;
            }
			PurchaseBoxCtrl.OpenPurchaseBoxCtrl(GameManager.instance["uiroot"].target.gameObject, 6, null, () => {
                this.CancleRebornCallBack();
            });
            // The waits come before timeScale is set to 0, because a scaled WaitForSeconds would
            // never finish once time is stopped.
            yield return new WaitForSeconds(0.1f);
            MainGameUICtrl.instance.isPause = true;
            Time.timeScale = 0.0f;
        }
    }

    private IEnumerator Reborn() {
        // Unpauses before anything else, so the scaled wait below can complete.
        MainGameUICtrl.instance.isPause = false;
        Time.timeScale = 1.0f;
        MainGameUICtrl.instance["mask"].Set(false);
        if (MiniMapManager.minimapCamera != null) {
            MiniMapManager.minimapCamera.depth = 1;
        }
        rigidbody.drag = 0.0f;
        curHp = maxHp;
        MainGameUICtrl.instance.ShowItem3HighLight();
        RecoverCar();
        isDead = false;
        OnHPChange();
        MainGameUICtrl.instance.ShowGameHp(curHp);
        // Points the camera back at this car's own view point.
        CarCamera.instance.target = this["cameraviewpoint"].target.transform;
        yield return new WaitForSeconds(0.25f);
        UseNOS();
        rebornSpeedUp = false;
    }

    /// <summary>
    /// 带回复处理
    /// </summary>
    public void RebornCallBack() {
        // Achievement updates run immediately, while the coroutine continues over later frames.
        StartCoroutine(this.Reborn());

        AchievementManager.UpdateAchievementState(24, 1);
        AchievementManager.UpdateAchievementState(35, 2);
    }

    public void CancleRebornCallBack() {
        if (PurchaseBoxCtrl.instance != null) {
            PurchaseBoxCtrl.instance.Close();
        }
        MainGameUICtrl.instance.isPause = false;
        Time.timeScale = 1.0f;
        MainGameUICtrl.instance["mask"].Set(false);
        // Records whether a truck caused the death before failing the race; disabling this
        // component then stops its Update and FixedUpdate.
        RaceManager.failedType = isDiedByTruck ? RaceManager.FailedType.HPTruck : RaceManager.FailedType.HP;
        RaceManager.instance.RaceFailed();
        gameObject.GetComponent<CarCtrl>().enabled = false;
    }

    /// <summary>
    /// 车辆被撞击之后有只读状态
    /// </summary>
    public IEnumerator CarInvincible() {
        // Calls made during the 1-second window do nothing, so the window is never extended.
        // CarNPCCtrl checks this flag before colliding.
        if (!isInvincible) {
            isInvincible = true;
            yield return new WaitForSeconds(1.0f);
            isInvincible = false;
        }
    }
}
