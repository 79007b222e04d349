/*
 * Drives an AI race car on top of CarBase. Each frame while GameManager.isGaming is true, it picks
 * a target waypoint and ramps steer toward it. It also times wrong-way driving, stalling and
 * contact with the player's car, and calls RecoverCar when a timer runs out. Each physics step it
 * applies friction, drag, center of mass, engine power, throttle and steering from the car's local
 * velocity. InitCar must run after the car is in GameManager.carAIs, because its position there
 * picks its spawn point, sideways line offset and HUD slot. Hits on the player's car deal damage
 * both ways through CalcDamage, and a destroyed AI car respawns after three seconds with a short
 * speed boost.
 */
using UnityEngine;
using System.Collections;

public class CarAICtrl : CarBase
{
    /// <summary>
    /// Closest waypoint, found again by GetNextWayPoint on every frame.
    /// </summary>
    private Transform wayPoint;       
    private Transform[] wayPointArray;     
    
    public StCarInfo stCarInfo;        

    /// <summary>
    /// Time.time when the current continuous contact with the player's car began, with 0 meaning no
    /// contact is being timed; OnTriggerExit and CheckAutoRecover clear it.
    /// </summary>
    private float touchStartTime;      
    private float touchTime;            
    /// <summary>
    /// Time.time when the car was first seen behind its furthest reached waypoint, with 0 meaning
    /// it is not driving the wrong way.
    /// </summary>
    private float inverseStartTime;        
    private float inverseRecoverTime;

    /// <summary>
    /// Position of this car in GameManager.carAIs when InitCar ran; it selects spawn point index +
    /// 1 and the GameManager.aiInfos label.
    /// </summary>
    private int index;                          
    /// <summary>
    /// Sideways shift added to each target waypoint so AI cars do not all drive the same line.
    /// </summary>
    private float xOffset;                     
    private Vector3 tempVector;          
    
    /// <summary>
    /// Base drag that UpdateAICarSpeed restores when no slowdown applies.
    /// </summary>
    public float curDrag;              
    /// <summary>
    /// Target extra drag; UpdateDrag eases tempDrag toward it instead of jumping.
    /// </summary>
    private float addDrag;             
    /// <summary>
    /// Rank whose texture was last loaded, so UpdateRank hits Resources only when the rank changes.
    /// </summary>
    private int temprank;              

    private TargetIconCtrl tic;        
    public ParticleSystem ps;           
    private int temp;                            
    private Vector3 tempV;              
    private float tempDrag;             

    /// <summary>
    /// While true, GetNextWayPoint zeroes the steering target and the car drives straight;
    /// DisablePathFindingOnStart clears it after a delay.
    /// </summary>
    private bool isDisable = true;              

    void Update()
    {
        if (!GameManager.isGaming)
        {
            return;
        }

        //获得汽车物体的局部坐标系下的相对线速度 
        relativeVelocity = transform.InverseTransformDirection(rigidbody.velocity);

        // AiSimulation runs first because it refreshes nearestWPIndex and currentWPIndex, which
        // CheckInverseDirection then compares.
        AiSimulation();                       
        CheckInverseDirection();
        CheckAutoRecover();
        CheckCarOnAir();                
  
        UpdateWheelGraphics(relativeVelocity);             
        UpdateGear(relativeVelocity);                     
    }
    void FixedUpdate()
    {
        if (!GameManager.isGaming)
        {
            return;
        }
        //获得汽车物体的局部坐标系下的相对线速度 
        relativeVelocity = transform.InverseTransformDirection(rigidbody.velocity);

        UpdateFriction(relativeVelocity);                  
        UpdateDrag(relativeVelocity);                         
        UpdateCenterOfMass();                               
        CalculateEnginePower(relativeVelocity);   
        // Forward speed in miles per hour, scaled by 2.5 × 1.05 = 2.625 and truncated; reversing
        // gives 0. For example, 10 m/s ≈ 22.37 mph → 58.7 → 58.
        tempSpeed = relativeVelocity.z >= 0 ? (int)(CarTools.ConvertMetersPerSecondToMilesPerHour(relativeVelocity.z) * 2.5f* 1.05f) : 0;
        ApplyThrottle(canDrive, relativeVelocity);
        ApplySteering(canSteer, relativeVelocity);         
    }

    public void InitCar(bool _isBoss, bool _isSpEnemy, string aiId, StCarInfo _stCarInfo, string _aiType)
    {
        isBoss = _isBoss;
        isSpEnemy = _isSpEnemy;
        
        stCarInfo = _stCarInfo;
        aiType = AIType.Normal;

        SetUpCar(true, isBoss, isSpEnemy, false, stCarInfo, aiType);
        // IndexOf returns -1 if the car is not yet in the list, and the spawn lookup below would
        // then use element 0.
        index = GameManager.carAIs.IndexOf(GetComponent<CarAICtrl>());
        if (GameManager.stMapInfo.st_id != 9)
        {
            // Even indices shift right and odd indices shift left, with the offset growing with
            // the index: 0 → 0, 1 → -1.25, 2 → 2.5, 3 → -3.75. On map st_id 9 the step is 0.1.
            xOffset = index % 2 == 0 ? index * 1.25f : index * (-1.25f);
        }
        else
        {
            xOffset = index % 2 == 0 ? index * 0.1f : index * (-0.1f);
        }
        // AI cars take spawn points from element 1 upward.
        transform.localPosition = SpawnPointManager.instance.spawnPoints[index + 1].position;
        transform.localEulerAngles = SpawnPointManager.instance.spawnPoints[index + 1].eulerAngles;
        tic = TargetIconCtrl.OpenTargetIcon(GameManager.instance["minimaproot"].target.gameObject, this);
        tag = "CarAI";
        // GetComponentsInChildren includes the root object, so every transform of the car moves to
        // the CarAI layer.
        Transform[] trans = GetComponentsInChildren<Transform>();
        foreach (Transform t in trans)
        {
            t.gameObject.layer = LayerMask.NameToLayer("CarAI");
        }
        gameObject.layer = LayerMask.NameToLayer("CarAI");
        SysCarLowModelColorSettings cLMCS = CarColorSettingManager.InitCarLowModelColorSetting(stCarInfo.id);
        string[] colors = new string[] { cLMCS.color1, cLMCS.color2, cLMCS.color3, cLMCS.color4, cLMCS.color5 };
        // Random.Range with ints excludes the maximum, so one of the five colors is chosen, or one
        // of the first three for car id 9.
        if (stCarInfo.id != 9)
        {
            Tools.ChangeCarLowModelColor(gameObject, null, colors, Random.Range(0, 5));
        }
        else
        {
            Tools.ChangeCarLowModelColor(gameObject, null, colors, Random.Range(0, 3));
        }
        Tools.SaveCarColorAndLight(this);
        Tools.ChangeCarShader(this);
        // Starts the grace period during which waypoint steering is suppressed.
        StartCoroutine(DisablePathFindingOnStart());
    }
    private void GetNextWayPoint()
    {
        wayPoint = WayPointManager.instance.GetClosestWP(WayPointManager.instance.wayPointArray, transform.position);
        relativeWPPosition = transform.InverseTransformPoint(wayPoint.position);
        
        // Waypoint names must parse as 1-based integers. The waypoint named with the array length
        // is folded back to 1, and lap is set to 1.
        nearestWPIndex = int.Parse(wayPoint.name);
        if (nearestWPIndex == WayPointManager.instance.wayPointArray.Length)
        {
            nearestWPIndex = 1;
            lap = 1;
        }
        
        // If the closest waypoint is ahead (positive local z) and not before the current target,
        // it becomes the target. Otherwise the car aims for the one after it, and a wrap to 1
        // gives tempWPIndex 1 + Length, so it still ranks above the last waypoint.
        if (relativeWPPosition.z > 0 && nearestWPIndex >= nextWPIndex)
        {
            nextWPIndex = nearestWPIndex;
            tempWPIndex = nextWPIndex;
        }
        else
        {
            nextWPIndex = nearestWPIndex + 1;
            tempWPIndex = nextWPIndex;
            if (nextWPIndex == 1)
            {
                tempWPIndex += WayPointManager.instance.wayPointArray.Length;
            }
        }
        // Keeps nextWPIndex within 1..Length so the wayPointArray[nextWPIndex - 1] lookups below
        // stay in bounds.
        if (nextWPIndex > WayPointManager.instance.wayPointArray.Length)
        {
            nextWPIndex = 1;
        }
        else if (nextWPIndex == 0)
        {
            nextWPIndex = 1;
        }

        // currentWPIndex only moves forward, except for resetting at waypoint 1;
        // CheckInverseDirection reads a drop below it as wrong-way driving.
        if (nearestWPIndex >= currentWPIndex || nearestWPIndex == 1)
        {
            currentWPIndex = nearestWPIndex;
        }
        //确定了下个路点后确定下为路点到当前车物体坐标的相对向量 根据该向量来操纵转弯右正左负
        relativeWPPosition = transform.InverseTransformPoint(WayPointManager.instance.wayPointArray[nextWPIndex - 1].position + new Vector3(xOffset, 0, 0));
        // Forward (local z) distance to the waypoint itself, without the sideways offset.
        distance = transform.InverseTransformPoint(WayPointManager.instance.wayPointArray[nextWPIndex - 1].position).z;
        //传送的时候location会变化 瞬间偏离路线产生梯形 紊乱后在下一次wp下恢复
        if (isDisable)
        {
            // A zero vector fails both x tests in AiSimulation, so steer resets to 0.
            relativeWPPosition = Vector3.zero;
        }
    }
    public void UpdateRank()
    {
        if (temprank != rank)
        {
            // The particle texture is loaded from Resources at "Effects/" followed by the rank
            // number.
            ps.renderer.material.SetTexture("_MainTex", Resources.Load<Texture2D>("Effects/" + rank));
            temprank = rank;
        }
    }

    /// <summary>
    /// 检查是否产生逆行 是则RV
    /// </summary>
    private void CheckInverseDirection()
    {
        //路点大于等于当前路点或者最近路点为1不为RV
        if (nearestWPIndex >= currentWPIndex || nearestWPIndex == 1)
        {
            currentWPIndex = nearestWPIndex;
            inverseStartTime = 0;
            inverseRecoverTime = 0;
        }
        else
        {
            // 0 works as the "not timing" marker, so the first wrong-way frame records the start
            // time.
            if (inverseStartTime == 0)
            {
                inverseStartTime = Time.time;
            }
            inverseRecoverTime = Time.time - inverseStartTime;
            if (inverseRecoverTime > 1.5f)
            {
                // After 1.5 s continuously behind its furthest waypoint, the car is reset, and the
                // nearest waypoint becomes current so the timer does not retrigger at once.
                RecoverCar();
                currentWPIndex = nearestWPIndex;
                inverseStartTime = 0;
                inverseRecoverTime = 0;
            }
        }
    }

    /// <summary>
    /// 设置roundaxis点位置并改变steer正负进行转弯
    /// </summary>
    private void AiSimulation()
    {
        // A dead car keeps its last steer and throttle until CarDestroy resets it.
        if (this.isDead)
        {
            return;
        }

        GetNextWayPoint();                
        // Throttle is fixed at half every frame; speed differences come from drag and nos.
        throttle = 0.5f;                      

        //steer驱动正负 （相当于左右移动）
        if (canSteer && relativeWPPosition.x < 0f)
        {
            // The roundaxis child moves to the turning side. steer ramps by 0.1 per frame and
            // drops to 0 first when the side changes; for example, 0.3 with a target on the left
            // becomes -0.1. The limit check runs before the step, so steer can go one step past
            // ±1.
            this["roundaxis"].target.transform.localPosition = new Vector3(-roundaxisx, 0, roundaxisz);

            if (steer >= -1)
            {
                if (steer >= 0)
                {
                    steer = 0;
                }
                steer -= 0.1f;
            }
        }
        else if (canSteer && relativeWPPosition.x > 0f)
        {
            this["roundaxis"].target.transform.localPosition = new Vector3(roundaxisx, 0, roundaxisz);

            if (steer <= 1)
            {
                if (steer <= 0)
                {
                    steer = 0;
                }
                steer += 0.1f;
            }
        }
        else
        {
            // Reached when steering is disabled or the target lies exactly ahead, which includes
            // the grace period.
            steer = 0;
        }
    }

    /// <summary>
    /// 检查是否自动恢复 是则RV
    /// </summary>
    private void CheckAutoRecover()
    {
        // Frozen or dead cars clear all stall and contact timers, so no stale time triggers a
        // reset when they resume.
        if (this.isFreezed)
        {
            recoverStartTime = 0;
            autoRecoverTime = 0;               
            touchStartTime = 0;
            touchTime = 0;
            return;
        }
        if (this.isDead)
        {
            recoverStartTime = 0;
            autoRecoverTime = 0;
            touchStartTime = 0;
            touchTime = 0;
            return;
        }
        // Forward speed of 1 m/s or less, including reversing, held for 3 s resets the car.
        // Contact timers are cleared too, so a contact reset does not follow right after.
        if (relativeVelocity.z <= 1f)
        {
            if (recoverStartTime == 0)
            {
                recoverStartTime = Time.time;
            }
            autoRecoverTime = Time.time - recoverStartTime;
            if (autoRecoverTime >= 3)
            {
                RecoverCar();
                recoverStartTime = 0;
                autoRecoverTime = 0;
                touchStartTime = 0;
                touchTime = 0;
            }
        }
        else
        {
            recoverStartTime = 0;
            autoRecoverTime = 0;
            touchStartTime = 0;
            touchTime = 0;
        }
    }

    private void ShowAIHUD()
    {
        if (this.isDead)
        {
            return;
        }
        // WorldToScreenPoint gives a negative z behind the camera, and the label is hidden then.
        // Screen coordinates are shifted by half the screen so they are measured from its center.
        if ((tempVector = Camera.main.WorldToScreenPoint(this.transform.localPosition)).z >= 0)
        {
            GameManager.aiInfos[index].transform.localPosition = new Vector3(tempVector.x - Screen.width / 2, tempVector.y - Screen.height / 2, tempVector.z);
            // The label is also hidden when this car and the player's car are 5 or more waypoints
            // apart in either direction.
            if (currentWPIndex - GameManager.currentCar.currentWPIndex >= 5 || GameManager.currentCar.currentWPIndex - currentWPIndex >= 5)
            {
                NGUITools.SetActive(GameManager.aiInfos[index], false);
            }
            else
            {
                NGUITools.SetActive(GameManager.aiInfos[index], true);
            }
        }
        else
        {
            NGUITools.SetActive(GameManager.aiInfos[index], false);
        }
    }

    private void UpdateTurnDrag()
    {
        // Drag is forced to 1.5 on curves and to 0 elsewhere.
        if (isCurveRoad && rigidbody.drag <= 1.5f)
        {
            rigidbody.drag = 1.5f;
        }
        else if(!isCurveRoad && rigidbody.drag > 0)
        {
            rigidbody.drag = 0;
        }
    }
    /// <summary>
    /// 防止汽车翻车 重心过高容易翻
    /// </summary>
    private void UpdateCenterOfMass()
    {
        // A center of mass held 0.1 above the origin keeps the car low; it is reassigned only when
        // something changed it.
        if (rigidbody.centerOfMass != new Vector3(0, 0.1f, 0))
        {
            rigidbody.centerOfMass = new Vector3(0, 0.1f, 0);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Only objects tagged "Car" whose CarCtrl is not invincible count as hits.
        if (other.tag.Equals("Car") && !other.GetComponent<CarCtrl>().isInvincible)  //碰到车并且对方不处于无敌的时候
        {
            if (!isDead)
            {
                GameAudioManager.PlayAudio("game_crash_strike");
                CarKnockDown();
            }
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (other.tag.Equals("Car") && !other.GetComponent<CarCtrl>().isInvincible)
        {
            if (touchStartTime == 0)
            {
                touchStartTime = Time.time;
            }
            touchTime = Time.time - touchStartTime;
            // After 2 s of continuous contact, the car is reset to separate it, and the stall
            // timers are cleared too.
            if (touchTime >= 2)
            {
                RecoverCar();
                touchStartTime = 0;
                touchTime = 0;
                recoverStartTime = 0;
                autoRecoverTime = 0;
            }
        }
    }
    void OnTriggerExit(Collider other)
    {
        //碰撞结束 清零2s的碰撞计时
        if (other.tag.Equals("Car"))
        {
            touchStartTime = 0;
            touchTime = 0;
        }
    }
    /// <summary>
    /// 车辆之间碰撞 对车辆会造成影响伤害
    /// </summary>
    private void CarKnockDown()
    {
        // The player's car loses 20% of its velocity on every hit, including on map id 1, where no
        // damage is dealt.
        GameManager.currentCar.rigidbody.velocity *= 0.8f;
        int oldHp = GameManager.currentCar.curHp;
        if (GameManager.stMapInfo.id != 1)
        {
            // ds[0] is damage to the player's car and ds[1] is damage to this AI car.
            int[] ds = CalcDamage(GameManager.currentCar, this);  

            if (GameManager.currentCar.isDash)
            {
                // A dashing player destroys the AI car outright.
                curHp = 0;
            }
            else
            {
                curHp -= ds[1];
            }

            if (!GameManager.currentCar.isShield)
            {
                // A shield blocks all damage to the player; otherwise damage is scaled by
                // damagePassiveBonus and truncated.
                GameManager.currentCar.curHp -= (int)(ds[0] * GameManager.currentCar.damagePassiveBonus);  
            }

            curHp = curHp < 0 ? 0 : curHp;       
            GameManager.currentCar.curHp = GameManager.currentCar.curHp < 0 ? 0 : GameManager.currentCar.curHp;
            GameManager.currentCar.OnHPChange();
            StartCoroutine(MainGameUICtrl.instance.ShowHpLosingAnim());
            MainGameUICtrl.instance.ShowGameHp(GameManager.currentCar.curHp);
            // Energy gained is hp lost × 0.5 × energyPassiveBonus / 60; for example, losing 30 hp
            // with a bonus of 1 adds 0.25.
            MainGameUICtrl.instance.ShowGameEnergybar((oldHp - GameManager.currentCar.curHp) * 0.5f * GameManager.currentCar.energyPassiveBonus / 60);
            
            // The player's destruction is checked first, so if both reach 0 only the player's car
            // is destroyed here.
            if (GameManager.currentCar.curHp <= 0)
            {
                StartCoroutine(GameManager.currentCar.CarDestroy());
            }
            else if (curHp <= 0)
            {
                StartCoroutine(CarDestroy());
            }
        }
    }

    /// <summary>
    /// 计算碰撞伤害 car1为玩家 car2为Ai
    /// </summary>
    /// <param name="car1"></param>
    /// <param name="car2"></param>
    /// <returns></returns>
    private int[] CalcDamage(CarBase car1, CarBase car2)
    {
        float aiDamageFactor = 0;
        float playerDamageFactor = 0;
        int[] damage = new int[2];

        // Bands are chosen by the player's tempSpeed, read from GameManager.currentCar, which is
        // car1 in the call from CarKnockDown.
        if(GameManager.currentCar.tempSpeed <= 50)
        {
            aiDamageFactor = 0.1f;
            playerDamageFactor = 0.07f;
        }
        else if (GameManager.currentCar.tempSpeed > 50 && GameManager.currentCar.tempSpeed <= 150)
        {
            aiDamageFactor = 0.5f;
            playerDamageFactor = 0.08f;
        }
        else if (GameManager.currentCar.tempSpeed > 150 && GameManager.currentCar.tempSpeed <= 200)
        {
            aiDamageFactor = 1f;
            playerDamageFactor = 0.09f;
        }
        else if (GameManager.currentCar.tempSpeed > 200)
        {
            aiDamageFactor = 1.2f;
            playerDamageFactor = 0.1f;
        }

        damage[0] = (int)(car2.power * playerDamageFactor);
        // A stronger AI takes less damage. For example, player power 100, AI power 80 and speed
        // 120 give factor 0.5: 150 − 0.3 × (−20) × 0.5 = 153, while the player takes (int)(80 ×
        // 0.08) = 6.
        damage[1] = (int)(1.5f * car1.power - 0.3f * (car2.power - car1.power) * (aiDamageFactor));

        return damage;
    }
    public override IEnumerator CarDestroy()
    {
        //震动效果
        CarCamera.instance.shake = 0.25f;
        CarCamera.instance.shakeSwitch = true;

        //爆炸音效
        GameAudioManager.PlayAudio("game_crash_destroy_AI");

        //消失在场景
        CarDead();

        // Shows the AI-destroyed tip in the driveinfos area of the game UI.
        DriveInfo.OpenDriveInfo(MainGameUICtrl.instance["driveinfos"].target.gameObject, MainGameUICtrl.TipsType.ai);

        yield return new WaitForSeconds(3f);

        // After the 3 s wait the car is placed back, gets the reborn boost and is restored to no
        // steer, no drag and full hp.
        RecoverCar();
        StartCoroutine(RebornSpeedUp());

        isDead = false;
        steer = 0;
        rigidbody.drag = 0;
        curHp = maxHp;
    }

    IEnumerator RebornSpeedUp()
    {
        // nos 1.5 for 3 s, then back to 1, overwriting any value set in between.
        nos = 1.5f;
        yield return new WaitForSeconds(3f);
        nos = 1;
    }

    private void UpdateAICarSpeed()
    {
        // No speed adjustment before waypoint 6, or when this car and the player are on different
        // laps.
        if (currentWPIndex <= 5)
        {
            return;
        }
        int leadThreshold = 0;
        if (lap == GameManager.currentCar.lap)
        {
            switch (aiType)
            {
                // Crash cars get extra drag as soon as they lead the player by one waypoint and
                // nos 2.5 when they trail by one. Racing and Chase use higher boosts and a random
                // lead margin.
                case AIType.Crash:   
                    if (currentWPIndex >= GameManager.currentCar.currentWPIndex + 1)
                    {
                        addDrag = 1.5f;
                        rigidbody.drag = curDrag + tempDrag;
                        nos = 1f;
                    }
                    else if (currentWPIndex <= GameManager.currentCar.currentWPIndex - 1)
                    {
                        addDrag = 0f;
                        rigidbody.drag = curDrag;
                        nos = 2.5f;
                    }
                    else
                    {
                        addDrag = 0f;
                        rigidbody.drag = curDrag;
                        nos = 1f;
                    }
                    break;
                case AIType.Racing:
                    // The int Random.Range excludes its maximum, so the margin is 1 or 2 here and
                    // 2 to 5 for Chase, redrawn on every call.
                    leadThreshold = Random.Range(1, 3);
                    if (currentWPIndex >= GameManager.currentCar.currentWPIndex + leadThreshold)
                    {
                        addDrag = 1f;
                        rigidbody.drag = curDrag + tempDrag;
                        nos = 1f;
                    }
                    else if (currentWPIndex <= GameManager.currentCar.currentWPIndex - 1)
                    {
                        addDrag = 0f;
                        rigidbody.drag = curDrag;
                        nos = 3f;
                    }
                    else
                    {
                        addDrag = 0f;
                        rigidbody.drag = curDrag;
                        nos = 1f;
                    }
                    break;
                case AIType.Chase:
                    leadThreshold = Random.Range(2, 6);
                    if (currentWPIndex >= GameManager.currentCar.currentWPIndex + leadThreshold)
                    {
                        addDrag = 0.5f;
                        rigidbody.drag = curDrag + tempDrag;
                        nos = 1f;
                    }
                    else if (currentWPIndex <= GameManager.currentCar.currentWPIndex - 1)
                    {
                        addDrag = 0f;
                        rigidbody.drag = curDrag;
                        nos = 3.5f;
                    }
                    else
                    {
                        addDrag = 0f;
                        rigidbody.drag = curDrag;
                        nos = 1f;
                    }
                    break;
                case AIType.Normal:
                    addDrag = 0f;
                    rigidbody.drag = curDrag;
                    nos = 1f;
                    break;
            } 
        }
    }

    private void UpdateDrag()
    {
        if (tempDrag < addDrag)
        {
            // tempDrag moves toward addDrag at 0.125 per second; for example, reaching 1.5 from 0
            // takes 12 s.
            tempDrag += 0.125f * Time.deltaTime;
        }
        else if (tempDrag > addDrag)
        {
            tempDrag -= 0.125f * Time.deltaTime;
            if (tempDrag <= 0f)
            {
                tempDrag = 0;
            }
        }
        else
        {
            tempDrag = 0;
        }
    }

    private IEnumerator DisablePathFindingOnStart()
    {
        isDisable = true;
        // The grace period is 3 s on maps st_id 21 and 22 and 5 s elsewhere.
        if (GameManager.stMapInfo.st_id == 21 || GameManager.stMapInfo.st_id == 22)
        {
            yield return new WaitForSeconds(3f);
        }
        else
        {
            yield return new WaitForSeconds(5f);
        }
        isDisable = false;
    }
    void OnDestroy()
    {
        // Unregisters the car from both GameManager lists and removes the minimap icon made in
        // InitCar.
        GameManager.carAIs.Remove(this);
        GameManager.cars.Remove(this);
        if (tic != null)
        {
            GameObject.Destroy(tic.gameObject);
        }
        GameObject.Destroy(gameObject);
    }
}
