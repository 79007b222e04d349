/*
 * Controls the other vehicles on the track. Static ones skip Update and FixedUpdate and are held
 * in place on X and Z. Moving ones are placed on the first point of a supplied route and steer
 * toward the next waypoint each frame; past the last waypoint they destroy themselves. The first
 * contact with the player shakes CarCamera and releases this car's constraints. It also starts the
 * player's destruction if the player's hit points are already at zero or below.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarNPCCtrl : CarBase
{
    public bool isStatic = true;
    private Transform wayPoint;
    private Transform[] wayPointArray;
    public NPCType npcType;
    private bool isTouched;

    /// <summary>
    /// 更新
    /// </summary>
    void Update() {
        // Static NPCs never simulate, even while the game is running.
        if (!GameManager.isGaming || isStatic) return;
        relativeVelocity = transform.InverseTransformDirection(rigidbody.velocity);
        AiSimulation();
        UpdateWheelGraphics(relativeVelocity);
        UpdateGear(relativeVelocity);
    }


    /// <summary>
    /// 车辆移动
    /// </summary>
    void FixedUpdate() {
        if (!GameManager.isGaming || isStatic) return;
        relativeVelocity = transform.InverseTransformDirection(rigidbody.velocity);
        CalculateState();
        UpdateFriction(relativeVelocity);
        UpdateDrag(relativeVelocity);
        CalculateEnginePower(relativeVelocity);
        ApplyThrottle(canDrive, relativeVelocity);
        ApplySteering(canSteer, relativeVelocity);
    }

    public enum NPCType {
        police1,
        police2,
        truck,
        taxi,
        bus,
    }

    /// <summary>
    /// 初始化AI车辆
    /// </summary>
    public void InitCar(int _carId, List<Transform> points, bool _isStatic) {
        // Ids outside 995 to 999 leave npcType at its default, police1.
        switch (_carId) {
            case 995:
                npcType = NPCType.police1;
                break;
            case 996:
                npcType = NPCType.police2;
                break;
            case 997:
                npcType = NPCType.truck;
                break;
            case 998:
                npcType = NPCType.taxi;
                break;
            case 999:
                npcType = NPCType.bus;
                break;
        }


        isStatic = _isStatic;
        if (!isStatic) {
            // Moving NPCs load their data under a shifted id; only these ones get a route.
            StCarInfo npcInfo = LocalDataService.GetStCarInfoById(_carId + 994);
            SetUpCar(true, false, false, true, npcInfo);
            
            wayPointArray = points.ToArray();
            transform.localPosition = wayPointArray[0].position;
            transform.localEulerAngles = wayPointArray[0].eulerAngles;
        }
        else {
            isNPC = true;
            // Static cars only allocate and configure wheel colliders and are frozen on X and Z,
            // so they can still move vertically and rotate.
            wheels = new Wheel[frontWheels.Length + rearWheels.Length];
            this.ConfigureWheelColliders();
            rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
        }
        tag = "CarNPC";
    }

    /// <summary>
    /// 提前检测距离
    /// </summary>
    private void GetNextWayPoint()
    {
        wayPoint = WayPointManager.instance.GetClosestWP(wayPointArray, transform.position);

        relativeWPPosition = transform.InverseTransformPoint(wayPoint.position);
        nearestWPIndex = int.Parse(wayPoint.name);
        if (relativeWPPosition.z > 0.0f)
        {
            nextWPIndex = nearestWPIndex;
        }
        else
        {
            nextWPIndex = nearestWPIndex + 1;
        }
        // Past the end of the route the car is destroyed, and the return prevents indexing beyond
        // the array.
        if (nextWPIndex > wayPointArray.Length)
        {
            StartCoroutine(CarDestroy());
            return;
        }
        if (nearestWPIndex >= currentWPIndex || nearestWPIndex == 1)
        {
            currentWPIndex = nearestWPIndex;
        }
        // Replaces the nearest-waypoint offset with the offset to the next waypoint; AiSimulation
        // steers by its x sign.
        relativeWPPosition = transform.InverseTransformPoint(wayPointArray[nextWPIndex - 1].position);
        distance = transform.InverseTransformPoint(wayPointArray[nextWPIndex - 1].position).z;
    }

    private Vector3 tempV;
    private int temp;
    /// <summary>
    /// 车辆的AI
    /// </summary>
    private void AiSimulation()
    {
        GetNextWayPoint();
        if (throttle <= 0.4f)
        {
            // Throttle rises by about 0.0167 each frame while at or below 0.4, so from 0 it stops
            // just above 0.4 after 25 frames.
            throttle += 0.1666667f * 0.1f;
        }
        // A target to the left first drops any rightward steer to 0, then steers left by about
        // 0.0167 per frame down to about -1. The right side mirrors this.
        if (canSteer && relativeWPPosition.x < 0)
        {
            this["roundaxis"].target.transform.localPosition = new Vector3(-roundaxisx, 0, roundaxisz);
            if (steer >= -1.0f)
            {
                if (steer >= 0)
                {
                    steer = 0;
                }
                steer -= 0.1666667f * 0.1f;
            }
        }
        else if (canSteer && relativeWPPosition.x > 0)
        {
            this["roundaxis"].target.transform.localPosition = new Vector3(roundaxisx, 0, roundaxisz);
            if (steer <= 1.0f)
            {
                if (steer <= 0)
                {
                    steer = 0;
                }
                steer += 0.1666667f * 0.1f;
            }
        }
        else
        {
            // A lerp factor of 1 returns 0 exactly, so steer clears at once when the target is
            // dead ahead or steering is disabled.
            steer = Mathf.Lerp(steer, 0, 1.0f);
        }
    }

    private void CheckAutoRecover()
    {
        // A forward speed of 0.1 or less for 2 seconds triggers RecoverCar; any faster movement
        // resets the timer.
        if (relativeVelocity.z <= 0.1f)
        {
            if (recoverStartTime == 0)
            {
                recoverStartTime = Time.time;
            }
            autoRecoverTime = Time.time - recoverStartTime;
            if (autoRecoverTime >= 2f)
            {
                RecoverCar();
                recoverStartTime = 0f;
                autoRecoverTime = 0f;
            }
        }
        else
        {
            recoverStartTime = 0f;
            autoRecoverTime = 0f;
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        //碰到玩家之后播放撞车音效，微震屏幕
        if (other.tag.Equals("Car") && !other.GetComponent<CarCtrl>().isInvincible && !isDead && !isTouched) {
            // isTouched makes the impact a one-time event for each NPC. Shake is switched on here,
            // and CarKnockDown may then set its strength.
            isTouched = true;
            CarCamera.instance.shakeSwitch = true;
            GameAudioManager.PlayAudio("game_crash_strike");
            CarKnockDown();
        }
    }

    private void CarKnockDown()
    {
        switch (npcType)
        {
            case NPCType.police1:
            case NPCType.police2:
                CarCamera.instance.shake = 0.25f;
                CarCamera.instance.shakeSwitch = true;
                break;
            case NPCType.truck:
                // Trucks give no shake on map id 1.
                if (GameManager.stMapInfo.id != 1)
                {
                    CarCamera.instance.shake = 0.5f;
                    CarCamera.instance.shakeSwitch = true;
                }
                break;
            case NPCType.taxi:
                CarCamera.instance.shake = 0.25f;
                CarCamera.instance.shakeSwitch = true;
                // A mass of 1 lets the taxi be knocked around easily.
                rigidbody.mass = 1;
                break;
            case NPCType.bus:
                CarCamera.instance.shake = 0.5f;
                CarCamera.instance.shakeSwitch = true;
                break;
        }
        // Releasing all constraints lets a static NPC be knocked over too.
        rigidbody.constraints = RigidbodyConstraints.None;
        // This only starts the player's destruction if hit points are already at zero or below;
        // hit points are not changed here.
        if (GameManager.currentCar.curHp <= 0) {
            StartCoroutine(GameManager.currentCar.CarDestroy());
        }
    }
    public override IEnumerator CarDestroy() {
        // The isDead guard makes this run once; the object is removed 6 seconds later.
        if (!isDead) {
            GameAudioManager.PlayAudio("game_crash_destroy_AI");
            CarDead();
            yield return new WaitForSeconds(6f);
            Destroy(gameObject);
        }

    }
}
