/*
 * Sets up and moves a Unity car body used for the player, enemies, bosses and NPCs. SetUpCar is
 * the entry point: it builds wheel colliders, tunes the rigidbody, derives stats from GameManager
 * data or a passed StCarInfo, then builds gear speed and force tables from topSpeed. Methods
 * scaled by Time.deltaTime read wheel contacts, apply drag and grip, pick a gear from forward
 * speed, ramp engine power inside that gear's force band, and push and turn the body. These
 * methods share throttle, steer, currentGear and one mutable friction curve. Recovery, death,
 * blinking and timed boosts run as coroutines, and visual effects are handed to EffectManager.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarBase : GameCtrlBase
{
  [NonSerialized]
  public int hp;
  [NonSerialized]
  public int mana;
  [NonSerialized]
  public float power;
  [NonSerialized]
  public float smart;
  [NonSerialized]
  public float turto;
  [NonSerialized]
  public float speed;
  [NonSerialized]
  public int maxHp;
  [NonSerialized]
  public float maxMana;
  [NonSerialized]
  public int curHp;
  [NonSerialized]
  public float curMana;
  [NonSerialized]
  public int maxPowerPoint;
  [NonSerialized]
  public int curPowerPoint;
  [NonSerialized]
  public float lean;
  [NonSerialized]
  public float minLean;
  [NonSerialized]
  public float maxLean;
  [NonSerialized]
  public float roundaxisx;
  [NonSerialized]
  public float roundaxisz;
  [NonSerialized]
  public float acceleration;
  [NonSerialized]
  public float stability;
  [NonSerialized]
  public bool openningSpeedUp;
  [NonSerialized]
  public bool rebornSpeedUp;
  [NonSerialized]
  public float dataRate;
  [NonSerialized]
  public float aiHpCorrected;
  [NonSerialized]
  public float aiPowerCorrected;
  [NonSerialized]
  public float aiSpeedCorrected;
  /// <summary>
  /// ConvertCarData multiplies speed by this to get topSpeed, and the gear tables are built from
  /// topSpeed.
  /// </summary>
  [NonSerialized]
  public float speedRatio = 0.18f;
  /// <summary>
  /// Base radius for ApplySteering; steering divides it by a sine of at most 1, so the effective
  /// radius is never smaller than this.
  /// </summary>
  [NonSerialized]
  public float correctedTurnRadius = 1f;
  [NonSerialized]
  public CarBase.AIType aiType;
  [NonSerialized]
  public float throttle;
  [NonSerialized]
  public float steer;
  [NonSerialized]
  public int currentGear;
  [NonSerialized]
  public bool canSteer = true;
  [NonSerialized]
  public bool canDrive = true;
  [NonSerialized]
  public float topSpeed;
  /// <summary>
  /// Degrees of front-wheel yaw at full steer in UpdateWheelGraphics; also the upper turn bound
  /// passed to CarTools.EvaluateSpeedToTurn, with minimumTurn as the lower one.
  /// </summary>
  private int maximumTurn = 30;
  private int minimumTurn = 10;
  [NonSerialized]
  public int maxSpeed;
  /// <summary>
  /// Ascending forward-speed thresholds, one per gear, filled by ConfigureGears and read by
  /// UpdateGear, GetGearState and CalculateEnginePower.
  /// </summary>
  [NonSerialized]
  public float[] gearSpeeds;
  /// <summary>
  /// Engine force ceiling per gear; CalculateEnginePower clamps currentEnginePower between the
  /// previous gear's value and the current one.
  /// </summary>
  [NonSerialized]
  public float[] engineForceValues;
  [NonSerialized]
  public float currentEnginePower;
  [NonSerialized]
  public bool isCurveRoad;
  [NonSerialized]
  public bool isUpSlope;
  [NonSerialized]
  public bool isDownSlope;
  [NonSerialized]
  public bool isFreeze;
  [NonSerialized]
  public bool isFreezed;
  [NonSerialized]
  public bool isOnAir;
  [NonSerialized]
  public bool isFrict;
  [NonSerialized]
  public bool isDrift;
  [NonSerialized]
  public bool isDriftSpeedUp;
  [NonSerialized]
  public bool isMagnet;
  [NonSerialized]
  public bool isEnemy;
  [NonSerialized]
  public bool isBoss;
  [NonSerialized]
  public bool isSpEnemy;
  [NonSerialized]
  public bool isNPC;
  [NonSerialized]
  public bool isDead;
  [NonSerialized]
  public bool isKnockOut;
  [NonSerialized]
  public bool terminalStart;
  [NonSerialized]
  public bool terminalEnd;
  [NonSerialized]
  public bool resetConstraints;
  [NonSerialized]
  public bool isShield;
  [NonSerialized]
  public bool isDash;
  public Transform[] frontWheels;
  public Transform[] rearWheels;
  [NonSerialized]
  public CarBase.Wheel[] wheels;
  [NonSerialized]
  public float suspensionRange;
  [NonSerialized]
  public float suspensionSpringFront;
  [NonSerialized]
  public float suspensionSpringRear;
  [NonSerialized]
  public float suspensionDamper;
  [NonSerialized]
  public float wheelRadius;
  /// <summary>
  /// One friction curve shared by every wheel; UpdateFriction mutates it and copies it back onto
  /// each collider, because WheelFrictionCurve is a struct.
  /// </summary>
  private WheelFrictionCurve wfc;
  [NonSerialized]
  public int nearestWPIndex;
  [NonSerialized]
  public int currentWPIndex;
  [NonSerialized]
  public int nextWPIndex;
  [NonSerialized]
  public int tempWPIndex;
  [NonSerialized]
  public float recoverStartTime;
  [NonSerialized]
  public float autoRecoverTime;
  [NonSerialized]
  public float onAirStartTime;
  [NonSerialized]
  public float onAirRecoverTime;
  [NonSerialized]
  public Vector3 relativeVelocity;
  /// <summary>
  /// nos, speedCorrected and driftCorrected all multiply the throttle force in ApplyThrottle, so a
  /// value of 1 leaves the force unchanged.
  /// </summary>
  [NonSerialized]
  public float nos = 1f;
  [NonSerialized]
  public float speedCorrected = 1f;
  [NonSerialized]
  public float driftCorrected = 1f;
  /// <summary>
  /// Per-axis drag weights in local space (x sideways, y vertical, z forward) used by UpdateDrag.
  /// </summary>
  [NonSerialized]
  public Vector3 dragMultiplier = new Vector3(2f, 5f, 1f);
  [NonSerialized]
  public float turnCorrectedTurnSpeed = 1f;
  [NonSerialized]
  public float maxTurnSpeed = 1.25f;
  [NonSerialized]
  public float startTurnSpeed = 0.85f;
  [NonSerialized]
  public float addTurnSpeed = 0.033333335f;
  [NonSerialized]
  public Vector3 relativeWPPosition;
  private float normPower;
  /// <summary>
  /// ConfigureGears reads gearSpeeds[1], so this must be at least 2.
  /// </summary>
  [NonSerialized]
  public int numberOfGears = 5;
  [NonSerialized]
  public float speedPassiveBonus = 1f;
  [NonSerialized]
  public float timePassiveBonus = 1f;
  [NonSerialized]
  public float damagePassiveBonus = 1f;
  [NonSerialized]
  public float healPassiveBonus = 1f;
  [NonSerialized]
  public float coinPassiveBonus = 1f;
  [NonSerialized]
  public float manaPassiveBonus = 1f;
  [NonSerialized]
  public float energyPassiveBonus = 1f;
  private float throttleForce;
  /// <summary>
  /// ApplyThrottle multiplies currentEnginePower by this on every call that applies force, so
  /// stored power is reduced as well as the force.
  /// </summary>
  [NonSerialized]
  public float enginePowerRate = 0.9f;
  private Vector3 direction = Vector3.zero;
  private float turnRadius;
  private float minMaxTurn;
  private float turnSpeed;
  [NonSerialized]
  public List<Color> carColors = new List<Color>();
  [NonSerialized]
  public Texture carLight;
  [NonSerialized]
  public int tempSpeed;
  [NonSerialized]
  public float distance;
  [NonSerialized]
  public int rank;
  [NonSerialized]
  public int lap;
  private Transform tempWayPoint;

  private void Awake()
  {
    // Bound first, in this order: EffectManager reads the body at onSceneItems[0] and the car
    // cameras read the view point at onSceneItems[1].
    if (this["body"].target == null || this["cameraviewpoint"].target == null)
      Debug.LogError(this.name + " has no body or cameraviewpoint");
  }

  /// <summary>
  /// Order matters: wheels must be allocated before ConfigureWheelColliders fills it, stats must
  /// exist before ConvertCarData derives topSpeed, and ConfigureGears needs topSpeed. Enemies and
  /// NPCs read stCarInfo, so only the player path may leave it null.
  /// </summary>
  public void SetUpCar(bool _isEnemy=false, bool _isBoss=false, bool _isSpEnemy=false, bool _isNPC=false, StCarInfo stCarInfo=null, CarBase.AIType type=CarBase.AIType.Null)
  {
    this.isEnemy = _isEnemy;
    this.isBoss = _isBoss;
    this.isSpEnemy = _isSpEnemy;
    this.isNPC = _isNPC;
    this.aiType = type;
    this.wheels = new CarBase.Wheel[this.frontWheels.Length + this.rearWheels.Length];
    // NPCs skip these item toggles entirely; the player keeps its shadow, enemies lose shadow and
    // light.
    if (!this.isNPC)
    {
      this["shadow"].Set(!this.isEnemy);
      this["tailtrigger"].Set(false);
      if (this.isEnemy)
        this["light"].Set(false);
    }
    this.ConfigureWheelColliders();
    this.ConfigureRigidBody();
    this.InitCarDataFromDataBase(this.isEnemy, this.isBoss, this.isSpEnemy, this.isNPC, stCarInfo);
    this.ConvertCarData();
    this.ConfigureGears();
  }

  /// <summary>
  /// Player stats come from GameManager.dyCarInfo and dyRoleInfo, NPC hp, power and speed from
  /// stCarInfo, and enemy stats from map data scaled by the AI correction factors. Bosses and
  /// special enemies skip the random dataRate.
  /// </summary>
  public void InitCarDataFromDataBase(bool isEnemy, bool isBoss, bool isSpEnemy, bool isNPC, StCarInfo stCarInfo)
  {
    // These run first because the formulas below read speedPassiveBonus and the ai*Corrected
    // factors.
    if (!isEnemy)
    {
      this.InitSpecialItem();
      this.InitPassiveSkill();
    }
    else
      this.InitAIDataCorrected();
    // Random factor in [0.95, 1] that slightly weakens regular enemies; for a map aihp of 1000, a
    // rate of 0.97 and hpCorrected 1.2 gives hp 1164.
    this.dataRate = UnityEngine.Random.Range(0.95f, 1f);
    this.hp = !isNPC ? (!isEnemy ? GameManager.dyCarInfo.hp : (!isBoss && !isSpEnemy ? (int) ((double) GameManager.stMapInfo.aihp * (double) this.dataRate * (double) this.aiHpCorrected) : (int) ((double) GameManager.stMapInfo.bosshp * (double) this.aiHpCorrected))) : stCarInfo.hp;
    this.mana = !isEnemy ? GameManager.dyCarInfo.mana : (!isBoss && !isSpEnemy ? (int) ((double) stCarInfo.mana * (double) this.dataRate) : stCarInfo.mana);
    this.power = !isNPC ? (!isEnemy ? GameManager.dyCarInfo.power * (1f + GameManager.dyRoleInfo.ap / 500f) : (!isBoss && !isSpEnemy ? (float) ((double) GameManager.stMapInfo.aipower * (double) this.dataRate * (double) this.aiPowerCorrected) : GameManager.stMapInfo.bosspower * this.aiPowerCorrected)) : (float) stCarInfo.power;
    this.smart = !isEnemy ? GameManager.dyCarInfo.smart * (1f + GameManager.dyRoleInfo.ash / 500f) : (!isBoss && !isSpEnemy ? stCarInfo.smart * this.dataRate : (float) stCarInfo.smart);
    this.turto = !isEnemy ? GameManager.dyCarInfo.turto / (1f + GameManager.dyRoleInfo.at / 500f) : (!isBoss && !isSpEnemy ? stCarInfo.turto * this.dataRate : stCarInfo.turto);
    this.speed = !isNPC ? (!isEnemy ? GameManager.dyCarInfo.speed * this.speedPassiveBonus : (!isBoss && !isSpEnemy ? (float) ((double) GameManager.stMapInfo.aispeed * (double) this.dataRate * (double) this.aiSpeedCorrected) : GameManager.stMapInfo.bossspeed * this.aiSpeedCorrected)) : (float) stCarInfo.speed;
    // Enemies get 0 here.
    this.maxSpeed = !isEnemy ? (int) ((double) this.speed + 60.0) : 0;
    this.acceleration = !isEnemy ? 0.003f * GameManager.dyCarInfo.turto + 0.002f * GameManager.dyRoleInfo.at : 0.003f * stCarInfo.turto;
    if (!isEnemy)
    {
      this.maxTurnSpeed = 0.01f * GameManager.dyCarInfo.smart;
      this.startTurnSpeed = 0.008f * GameManager.dyCarInfo.smart;
      // Example: smart 100 and ash 50 give 60 + 20 = 80, which falls in the 70–95 band (lean 10,
      // range −3 to 3). A negative value matches no band and leaves lean unchanged.
      this.stability = 0.6f * GameManager.dyCarInfo.smart + 0.4f * GameManager.dyRoleInfo.ash;
      if (this.stability >= 0f && this.stability <= 66f)
      {
        this.lean = 20f;
        this.minLean = -5f;
        this.maxLean = 5f;
      }
      else if (this.stability > 66f && this.stability <= 70f)
      {
        this.lean = 15f;
        this.minLean = -4f;
        this.maxLean = 4f;
      }
      else if (this.stability > 70f && this.stability <= 95f)
      {
        this.lean = 10f;
        this.minLean = -3f;
        this.maxLean = 3f;
      }
      else if (this.stability > 95f && this.stability <= 160f)
      {
        this.lean = 10f;
        this.minLean = -2f;
        this.maxLean = 2f;
      }
      else if (this.stability > 160f)
      {
        this.lean = 5f;
        this.minLean = -1f;
        this.maxLean = 1f;
      }
    }
    else
    {
      this.lean = 15f;
      this.minLean = -5f;
      this.maxLean = 5f;
    }
    this.turnCorrectedTurnSpeed = !isEnemy ? GameManager.stCarInfo.turnspeed : stCarInfo.turnspeed;
  }

  /// <summary>
  /// Resets the run-time pools from the base stats: full hp, empty mana, one power point. Example:
  /// mana 300 gives maxPowerPoint round(300 / 60) = 5; speed 100 gives topSpeed 18 with the default
  /// speedRatio.
  /// </summary>
  private void ConvertCarData()
  {
    this.maxHp = this.hp;
    this.curHp = this.maxHp;
    this.maxMana = (float) this.mana;
    this.curMana = 0.0f;
    this.maxPowerPoint = (int) Mathf.Round(this.maxMana / 60f);
    this.curPowerPoint = 1;
    this.topSpeed = this.speed * this.speedRatio;
  }

  /// <summary>
  /// Each bonus is 1 unless the role's skill id equals a fixed value; speed compares skill3 against
  /// the current car id plus an offset, the others compare skill2.
  /// </summary>
  private void InitPassiveSkill()
  {
    this.speedPassiveBonus = GameManager.stRoleInfo.skill3 != GameManager.stCarInfo.id + 979 ? 1f : 1.1f;
    this.timePassiveBonus = GameManager.stRoleInfo.skill2 != 995 ? 1f : 1.2f;
    this.damagePassiveBonus = GameManager.stRoleInfo.skill2 != 996 ? 1f : 0.8f;
    this.healPassiveBonus = GameManager.stRoleInfo.skill2 != 997 ? 1f : 1.2f;
    this.coinPassiveBonus = GameManager.stRoleInfo.skill2 != 998 ? 1f : 1.2f;
    this.manaPassiveBonus = GameManager.stRoleInfo.skill2 != 999 ? 1f : 0.8f;
  }

  /// <summary>
  /// The three purchased flags are copied into this car, then cleared and saved, so each applies to
  /// a single setup.
  /// </summary>
  private void InitSpecialItem()
  {
    this.openningSpeedUp = GameManager.playerInfo.openningspeedup;
    this.rebornSpeedUp = GameManager.playerInfo.rebornspeedup;
    this.energyPassiveBonus = GameManager.playerInfo.energybonus ? 2f : 1f;
    GameManager.playerInfo.openningspeedup = false;
    GameManager.playerInfo.rebornspeedup = false;
    GameManager.playerInfo.energybonus = false;
    LocalDataService.UpdatePlayerInfo(GameManager.playerInfo);
  }

  /// <summary>
  /// AIType.Null matches no case and leaves the three factors as they already are.
  /// </summary>
  private void InitAIDataCorrected()
  {
    switch (this.aiType)
    {
      case CarBase.AIType.Crash:
        this.aiHpCorrected = 1.2f;
        this.aiPowerCorrected = 1.1f;
        this.aiSpeedCorrected = 0.9f;
        break;
      case CarBase.AIType.Racing:
        this.aiHpCorrected = 0.8f;
        this.aiPowerCorrected = 0.9f;
        this.aiSpeedCorrected = 1.1f;
        break;
      case CarBase.AIType.Chase:
        this.aiHpCorrected = 0.8f;
        this.aiPowerCorrected = 0.8f;
        this.aiSpeedCorrected = 1.2f;
        break;
      case CarBase.AIType.Normal:
        this.aiHpCorrected = 1f;
        this.aiPowerCorrected = 1f;
        this.aiSpeedCorrected = 1f;
        break;
    }
  }

  /// <summary>
  /// Front wheels fill the first slots of wheels and rear wheels follow; the friction curve is
  /// built first because ConfigureWheel assigns it.
  /// </summary>
  public void ConfigureWheelColliders()
  {
    int wheelIndex = 0;
    this.ConfigureWheelFrictionCurve();
    for (int index = 0; index < this.frontWheels.Length; ++index)
    {
      this.wheels[wheelIndex] = this.ConfigureWheel(this.frontWheels[index], true);
      ++wheelIndex;
    }
    for (int index = 0; index < this.rearWheels.Length; ++index)
    {
      this.wheels[wheelIndex] = this.ConfigureWheel(this.rearWheels[index], false);
      ++wheelIndex;
    }
  }

  public void ConfigureWheelFrictionCurve()
  {
    this.wfc = new WheelFrictionCurve();
    this.wfc.extremumSlip = 1f;
    this.wfc.extremumValue = 50f;
    this.wfc.asymptoteSlip = 2f;
    this.wfc.asymptoteValue = 25f;
    this.wfc.stiffness = 1f;
  }

  public CarBase.Wheel ConfigureWheel(Transform wheelTransform, bool isFrontWheel)
  {
    // The collider lives on a new child of the car at the graphic's pose, so suspension acts on
    // the rigidbody while the graphic stays separate.
    GameObject wheelObject = new GameObject(wheelTransform.name + " Collider");
    wheelObject.transform.position = wheelTransform.position;
    wheelObject.transform.parent = this.transform;
    wheelObject.transform.rotation = wheelTransform.rotation;
    WheelCollider wheelCollider = wheelObject.AddComponent<WheelCollider>();
    // Suspension range, springs and damper are read as they stand at this call.
    wheelCollider.suspensionDistance = this.suspensionRange;
    JointSpring suspensionSpring = wheelCollider.suspensionSpring;
    suspensionSpring.spring = !isFrontWheel ? this.suspensionSpringRear : this.suspensionSpringFront;
    suspensionSpring.damper = this.suspensionDamper;
    wheelCollider.suspensionSpring = suspensionSpring;
    CarBase.Wheel wheel = new CarBase.Wheel();
    wheel.collider = wheelCollider;
    wheelCollider.sidewaysFriction = this.wfc;
    wheel.wheelGraphic = wheelTransform;
    // GetComponentsInChildren includes the transform itself at index 0, so index 1 is its first
    // descendant; the graphic must have at least one child.
    wheel.tireGraphic = wheelTransform.GetComponentsInChildren<Transform>()[1];
    // Half the tire's rendered height; every wheel overwrites this, so the last configured wheel
    // sets the shared radius.
    this.wheelRadius = wheel.tireGraphic.renderer.bounds.size.y / 2f;
    wheel.collider.radius = this.wheelRadius;
    if (isFrontWheel)
    {
      wheel.steerWheel = true;
      // Front wheels get an extra "Steer" parent under the root item, so UpdateWheelGraphics can
      // yaw that parent for steering while the tire spins on its own axis.
      wheelObject = new GameObject(wheelTransform.name + " Steer");
      wheelObject.transform.position = wheelTransform.position;
      wheelObject.transform.rotation = wheelTransform.rotation;
      wheelObject.transform.parent = this["root"].target.gameObject.transform;
      wheelTransform.parent = wheelObject.transform;
    }
    else
      wheel.driveWheel = true;
    return wheel;
  }

  /// <summary>
  /// Player cars get a much heavier body (50000) than enemies and NPCs (100), and those two also
  /// lock Z rotation. The centre of mass comes from the "centerofmass" item's local position.
  /// </summary>
  public void ConfigureRigidBody()
  {
    this.rigidbody.angularDrag = 5f;
    if (this.isEnemy)
    {
      this.rigidbody.mass = 100f;
      this.rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ;
    }
    else if (this.isNPC)
    {
      this.rigidbody.mass = 100f;
      this.rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ;
    }
    else
      this.rigidbody.mass = 50000f;
    this.rigidbody.centerOfMass = this["centerofmass"].target.transform.localPosition;
  }

  /// <summary>
  /// Each gear takes a quarter of the remaining top speed, so gear i ends at topSpeed × (1 −
  /// 0.75^(i+1)). With topSpeed 18: 4.5, 7.875, 10.41, 12.30, 13.73.
  /// </summary>
  public void ConfigureGears()
  {
    this.engineForceValues = new float[this.numberOfGears];
    this.gearSpeeds = new float[this.numberOfGears];
    float speedLeft = this.topSpeed;
    for (int index = 0; index < this.numberOfGears; ++index)
    {
      if (index > 0)
        this.gearSpeeds[index] = speedLeft / 4f + this.gearSpeeds[index - 1];
      else
        this.gearSpeeds[index] = speedLeft / 4f;
      speedLeft -= speedLeft / 4f;
    }
    // The first threshold is then replaced with 2 below the second: 7.875 − 2 = 5.875 in the
    // example.
    this.gearSpeeds[0] = this.gearSpeeds[1] - 2f;
    // Top gear reaches about 76% of topSpeed (13.73 / 18), so this ratio is about 1.31 for any
    // topSpeed and scales every force up.
    float ratio = this.topSpeed / this.gearSpeeds[this.gearSpeeds.Length - 1];
    for (int index = 0; index < this.numberOfGears; ++index)
    {
      // Force grows with the square of the gear's speed; only first gear gets the acceleration
      // boost, and the player's version also includes the 0.75 base and the 1.25 factor.
      float force = this.gearSpeeds[index] * this.gearSpeeds[index];
      if (index == 0 && !this.isEnemy)
        force *= (0.75f + this.acceleration) * 1.25f;
      else if (index == 0 && this.isEnemy)
        force *= 1f + this.acceleration;
      this.engineForceValues[index] = force * ratio;
    }
  }

  /// <summary>
  /// Steering and driving each need only one grounded wheel of that kind; both start false, so a
  /// car with no grounded wheels can do neither.
  /// </summary>
  public void CalculateState()
  {
    this.canDrive = false;
    this.canSteer = false;
    for (int index = 0; index < this.wheels.Length; ++index)
    {
      if (this.wheels[index].collider.isGrounded)
      {
        if (this.wheels[index].steerWheel)
          this.canSteer = true;
        if (this.wheels[index].driveWheel)
          this.canDrive = true;
      }
    }
  }

  public void UpdateWheelGraphics(Vector3 relativeVelocity)
  {
    for (int index = 0; index < this.wheels.Length; ++index)
    {
      WheelCollider wheelCollider = this.wheels[index].collider;
      WheelHit hit;
      if (wheelCollider.GetGroundHit(out hit))
      {
        // Puts the graphic one radius above the contact point along the collider's up axis, so it
        // follows suspension compression.
        this.wheels[index].wheelGraphic.localPosition = wheelCollider.transform.up * (this.wheelRadius + wheelCollider.transform.InverseTransformPoint(hit.point).y);
        this.wheels[index].wheelVelo = this.rigidbody.GetPointVelocity(hit.point);
        // Contact-point velocity in the wheel graphic's local space; its z drives the spin below.
        this.wheels[index].groundSpeed = this.wheels[index].wheelGraphic.InverseTransformDirection(this.wheels[index].wheelVelo);
      }
      else
      {
        // Airborne wheels hang at full suspension length, and their stored velocity decays by 10%
        // per call; drive wheels decay faster with throttle, and at throttle 1 they stop at once.
        this.wheels[index].wheelGraphic.position = wheelCollider.transform.position + -wheelCollider.transform.up * this.suspensionRange;
        if (this.wheels[index].steerWheel)
          this.wheels[index].wheelVelo *= 0.9f;
        else
          this.wheels[index].wheelVelo *= 0.9f * (1f - this.throttle);
      }
      if (this.wheels[index].steerWheel)
      {
        Vector3 localEulerAngles = this.wheels[index].wheelGraphic.parent.localEulerAngles;
        localEulerAngles.y = this.steer * (float) this.maximumTurn;
        this.wheels[index].wheelGraphic.parent.localEulerAngles = localEulerAngles;
        // groundSpeed.z / radius is the angular speed in radians per second; multiplied by
        // deltaTime and 57.29578 it becomes degrees for this frame.
        this.wheels[index].tireGraphic.Rotate(Vector3.right * (this.wheels[index].groundSpeed.z / this.wheelRadius) * Time.deltaTime * 57.29578f);
      }
      else if (this.wheels[index].driveWheel)
        this.wheels[index].tireGraphic.Rotate(Vector3.right * (this.wheels[index].groundSpeed.z / this.wheelRadius) * Time.deltaTime * 57.29578f);
    }
  }

  /// <summary>
  /// Drag opposes each local axis with −v|v| weighted by dragMultiplier. Example: sideways 10 gives
  /// −200 before scaling, but sideways 3 uses the linear branch and gives −6. The force is scaled
  /// by mass so the effect does not depend on weight.
  /// </summary>
  public void UpdateDrag(Vector3 relativeVelocity)
  {
    Vector3 velocitySquared = new Vector3(-relativeVelocity.x * Mathf.Abs(relativeVelocity.x), -relativeVelocity.y * Mathf.Abs(relativeVelocity.y), -relativeVelocity.z * Mathf.Abs(relativeVelocity.z));
    Vector3 drag = Vector3.Scale(this.dragMultiplier, velocitySquared);
    drag.x *= this.topSpeed / relativeVelocity.magnitude;
    if (Mathf.Abs(relativeVelocity.x) < 5f)
      drag.x = -relativeVelocity.x * this.dragMultiplier.x;
    this.rigidbody.AddForce(this.transform.TransformDirection(drag) * this.rigidbody.mass * Time.deltaTime);
  }

  /// <summary>
  /// Grip falls with the square of sideways speed. Example: sideways 10 gives extremum 700 and
  /// asymptote 50, and from about 14.1 the asymptote reaches 0. The same curve is applied to
  /// forward and sideways friction on every wheel.
  /// </summary>
  public void UpdateFriction(Vector3 relativeVelocity)
  {
    float sidewaysSquared = relativeVelocity.x * relativeVelocity.x;
    this.wfc.extremumValue = Mathf.Clamp(800f - sidewaysSquared, 0.0f, 800f);
    this.wfc.asymptoteValue = Mathf.Clamp(100f - sidewaysSquared / 2f, 0.0f, 100f);
    for (int index = 0; index < this.wheels.Length; ++index)
    {
      this.wheels[index].collider.sidewaysFriction = this.wfc;
      this.wheels[index].collider.forwardFriction = this.wfc;
    }
  }

  /// <summary>
  /// Power falls 200 per second while coasting and rises by up to 200 per second under throttle,
  /// weighted by CarTools.EvaluateNormPower. normPower is current power relative to half the
  /// top-gear force, so reaching half of it gives 1.
  /// </summary>
  public void CalculateEnginePower(Vector3 relativeVelocity)
  {
    if (this.throttle == 0f)
      this.currentEnginePower -= Time.deltaTime * 200f;
    else
    {
      this.normPower = this.currentEnginePower / this.engineForceValues[this.engineForceValues.Length - 1] * 2f;
      this.currentEnginePower += Time.deltaTime * 200f * CarTools.EvaluateNormPower(this.normPower);
    }
    // Keeps power inside the current gear's band: gear 0 spans 0 to engineForceValues[0], and gear
    // n spans values n−1 to n. currentGear must be below numberOfGears, which UpdateGear ensures.
    if (this.currentGear == 0)
      this.currentEnginePower = Mathf.Clamp(this.currentEnginePower, 0.0f, this.engineForceValues[0]);
    else
      this.currentEnginePower = Mathf.Clamp(this.currentEnginePower, this.engineForceValues[this.currentGear - 1], this.engineForceValues[this.currentGear]);
  }

  /// <summary>
  /// Applies forward force only with a grounded drive wheel and positive throttle, so nothing here
  /// pushes backward.
  /// </summary>
  public void ApplyThrottle(bool canDrive, Vector3 relativeVelocity)
  {
    if (!canDrive || this.throttle <= 0f)
      return;
    this.currentEnginePower *= this.enginePowerRate;
    this.throttleForce = Mathf.Sign(this.throttle) * this.currentEnginePower * this.rigidbody.mass * this.nos * this.speedCorrected * this.driftCorrected;
    // The forward direction is given a fixed −0.2 vertical part, so the push also presses the car
    // down.
    this.direction = new Vector3(this.transform.forward.x, -0.2f, this.transform.forward.z);
    this.rigidbody.AddForce(this.direction * Time.deltaTime * (this.throttleForce * 2f));
  }

  public void ApplySteering(bool canSteer, Vector3 relativeVelocity)
  {
    if (!canSteer)
      return;
    // Steer widens the radius: steer 1 gives 1 / sin(65°) ≈ 1.10 × correctedTurnRadius, and steer
    // 0 gives exactly correctedTurnRadius.
    this.turnRadius = this.correctedTurnRadius / Mathf.Sin((float) (90.0 - (double) this.steer * 25.0) * ((float) Math.PI / 180f));
    this.minMaxTurn = CarTools.EvaluateSpeedToTurn(this.rigidbody.velocity.magnitude, this.topSpeed, this.minimumTurn, this.maximumTurn);
    // Turn rate is forward speed over radius, capped by a tenth of the speed-dependent limit from
    // CarTools.
    this.turnSpeed = Mathf.Clamp(relativeVelocity.z / this.turnRadius, -this.minMaxTurn / 10f, this.minMaxTurn / 10f);
    // Rotation is about the "roundaxis" item's position and up axis; steer scales the angle again
    // here, beyond its effect on the radius.
    this.transform.RotateAround(this["roundaxis"].target.transform.position, this["roundaxis"].target.transform.up, this.turnSpeed * 57.29578f * Time.deltaTime * this.steer * this.turnCorrectedTurnSpeed);
  }

  /// <summary>
  /// Picks the highest gear whose threshold forward speed exceeds; the loop stops one short, so the
  /// top index is numberOfGears − 1. Example: thresholds 5.875, 7.875, 10.41, 12.30 and speed 9
  /// give gear 2.
  /// </summary>
  public void UpdateGear(Vector3 relativeVelocity)
  {
    this.currentGear = 0;
    for (int index = 0; index < this.numberOfGears - 1; ++index)
    {
      if (relativeVelocity.z > this.gearSpeeds[index])
        this.currentGear = index + 1;
    }
  }

  /// <summary>
  /// Progress through the current gear's speed band, mapped onto 0.1 × gear up to 1. Example: gear
  /// 0 at half its threshold gives 0.5, and gear 2 at its band start gives 0.2.
  /// </summary>
  public float GetGearState()
  {
    // Reads the body's own velocity rather than a passed value.
    Vector3 localVelocity = this.transform.InverseTransformDirection(this.rigidbody.velocity);
    float gearStart = this.currentGear != 0 ? this.gearSpeeds[this.currentGear - 1] : 0.0f;
    return (localVelocity.z - gearStart) / (this.gearSpeeds[this.currentGear] - gearStart) * (1f - (float) this.currentGear * 0.1f) + (float) this.currentGear * 0.1f;
  }

  public void RecoverCar()
  {
    // The closest waypoint's name is parsed as an integer and must be numeric.
    int index = int.Parse(WayPointManager.instance.GetClosestWP(WayPointManager.instance.wayPointArray, this.transform.position).name);
    // Names 1 and the array length both map to the first element, and any other name n maps to
    // element n − 2.
    if (index == WayPointManager.instance.wayPointArray.Length)
      this.tempWayPoint = WayPointManager.instance.wayPointArray[0].transform;
    else if (index == 1)
      this.tempWayPoint = WayPointManager.instance.wayPointArray[0].transform;
    else
      this.tempWayPoint = WayPointManager.instance.wayPointArray[index - 2].transform;
    this.nearestWPIndex = int.Parse(this.tempWayPoint.name);
    this.currentWPIndex = this.nearestWPIndex;
    this.nextWPIndex = this.currentWPIndex;
    this.transform.rotation = Quaternion.LookRotation(this.tempWayPoint.forward);
    this.transform.position = this.tempWayPoint.transform.position;
    // A small lift and sideways offset keep the car from spawning inside the waypoint's surface.
    this.transform.position += Vector3.up * 0.05f;
    this.transform.position += Vector3.right * 0.1f;
    this.rigidbody.velocity = Vector3.zero;
    this.rigidbody.angularVelocity = Vector3.zero;
    // All constraints are cleared first, then enemies get the Z-rotation lock back.
    this.rigidbody.constraints = RigidbodyConstraints.None;
    this.resetConstraints = false;
    if (this.isEnemy)
      this.rigidbody.constraints = RigidbodyConstraints.FreezeRotationZ;
    if (!this.isNPC && this.isDead)
    {
      this.DestroyDeadEffect();
      this.RestoreCar();
    }
    // These masses differ from the ones ConfigureRigidBody sets.
    if (this.isEnemy || this.isBoss)
      this.rigidbody.mass = 150f;
    else
      this.rigidbody.mass = 5000f;
    this.StartCoroutine(this.CarBlink());
  }

  /// <summary>
  /// Removes the effect objects through EffectManager, then any children of the body whose names
  /// contain "Broken" or "Boom".
  /// </summary>
  public void DestroyDeadEffect()
  {
    EffectManager.DestroyBoomEffect();
    EffectManager.DestroyBrokenEffect();
    Transform[] children = this["body"].target.GetComponentsInChildren<Transform>();
    for (int index = 0; index < children.Length; ++index)
    {
      if (children[index].name.Contains("Broken") || children[index].name.Contains("Boom"))
        UnityEngine.Object.Destroy(children[index].gameObject);
    }
  }

  /// <summary>
  /// Uses the renderer's materials array, which Unity hands back as per-renderer instances.
  /// Materials are matched by name substring, and carColors is indexed by position in that filtered
  /// list. Glass and light materials also get the "Reflective/Diffuse" shader; lights get carLight
  /// as texture, glass gets none.
  /// </summary>
  public void RestoreCar()
  {
    Material[] materials = this["body"].target.GetComponentInChildren<MeshRenderer>().materials;
    List<Material> carMaterials = new List<Material>();
    Shader shader = Shader.Find("Reflective/Diffuse");
    for (int index = 0; index < materials.Length; ++index)
    {
      if (materials[index].name.Contains("cheshen") || materials[index].name.Contains("boli") || materials[index].name.Contains("chedeng"))
        carMaterials.Add(materials[index]);
    }
    for (int index = 0; index < carMaterials.Count; ++index)
    {
      if (carMaterials[index].name.Contains("cheshen"))
      {
        carMaterials[index].SetColor("_Color", this.carColors[index]);
      }
      else
      {
        if (carMaterials[index].name.Contains("boli"))
        {
          carMaterials[index].SetColor("_Color", this.carColors[index]);
          carMaterials[index].mainTexture = null;
          carMaterials[index].shader = shader;
          continue;
        }
        if (carMaterials[index].name.Contains("chedeng"))
        {
          carMaterials[index].SetColor("_Color", this.carColors[index]);
          carMaterials[index].mainTexture = this.carLight;
          carMaterials[index].shader = shader;
        }
      }
    }
  }

  /// <summary>
  /// Disables the trigger and collider items while the root flickers off and on every 0.1 s. The
  /// check runs after each 0.2 s cycle, so 0.2 does not pass 0.3 and the blink ends after two
  /// cycles, about 0.4 s.
  /// </summary>
  public IEnumerator CarBlink()
  {
    float startTime = Time.time;
    this["trigger"].Set(false);
    this["collider"].Set(false);
    while (true)
    {
      NGUITools.SetActive(this["root"].target.gameObject, false);
      yield return new WaitForSeconds(0.1f);
      NGUITools.SetActive(this["root"].target.gameObject, true);
      yield return new WaitForSeconds(0.1f);
      if (Time.time - startTime > 0.3f)
        break;
    }
    this["trigger"].Set(true);
    this["collider"].Set(true);
  }

  /// <summary>
  /// Clears every constraint afterwards, so an earlier lock such as an enemy's Z freeze is dropped
  /// too.
  /// </summary>
  public IEnumerator CarLock()
  {
    this.rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
    yield return new WaitForSeconds(0.25f);
    this.rigidbody.constraints = RigidbodyConstraints.None;
  }

  /// <summary>
  /// Returns false whenever the game is not running, and true only when every wheel is grounded.
  /// </summary>
  public bool CheckCarOnGround()
  {
    if (!GameManager.isGaming)
      return false;
    for (int index = 0; index < this.wheels.Length; ++index)
    {
      if (!this.wheels[index].collider.isGrounded)
        return false;
    }
    return true;
  }

  /// <summary>
  /// onAirStartTime at 0 means no timer is running. A car that leaves the ground at t = 10 is
  /// recovered at t = 13 unless frozen, and the timer is then reset. Outside gameplay
  /// CheckCarOnGround is false, so the timer also runs then.
  /// </summary>
  public void CheckCarOnAir()
  {
    if (!this.CheckCarOnGround())
    {
      if (this.onAirStartTime == 0f)
        this.onAirStartTime = Time.time;
      this.onAirRecoverTime = Time.time - this.onAirStartTime;
      this.isOnAir = true;
      if (this.onAirRecoverTime < 3f)
        return;
      if (!this.isFreeze)
        this.RecoverCar();
      this.isOnAir = false;
      this.onAirStartTime = 0.0f;
      this.onAirRecoverTime = 0.0f;
    }
    else
    {
      // Landing ends a freeze and clears its constraints.
      if (this.isFreeze)
      {
        this.isFreeze = false;
        this.rigidbody.constraints = RigidbodyConstraints.None;
      }
      this.isOnAir = false;
      this.onAirStartTime = 0.0f;
      this.onAirRecoverTime = 0.0f;
    }
  }

  /// <summary>
  /// Subclasses can override this; the base version waits one frame and ends.
  /// </summary>
  public virtual IEnumerator CarDestroy()
  {
    yield return null;
  }

  public void CarDead()
  {
    this.isDead = true;
    this.rigidbody.mass = 500f;
    this.StartCoroutine(this.CarStopping());
    if (this.isNPC)
      return;
    // Random.Range with int arguments excludes the maximum, so this picks 0 or 1, and each effect
    // has even odds.
    if (UnityEngine.Random.Range(0, 2) == 0)
      this.Boom();
    else
      this.Broken();
  }

  /// <summary>
  /// Steer is set to 0 or 1 at random. Each frame the velocity keeps 97% while tempSpeed is above
  /// 10, or is zeroed otherwise, and the loop ends once isDead is cleared. At 97% per frame,
  /// velocity halves in about 23 frames.
  /// </summary>
  public IEnumerator CarStopping()
  {
    this.steer = (float) UnityEngine.Random.Range(0, 2);
    while (true)
    {
      if (this.tempSpeed > 10)
        this.rigidbody.velocity *= 0.97f;
      else
        this.rigidbody.velocity = Vector3.zero;
      yield return new WaitForEndOfFrame();
      if (!this.isDead)
        break;
    }
  }

  /// <summary>
  /// A second call within 5 s is cut short when the first call's reset runs.
  /// </summary>
  public IEnumerator CarSpeedingUp()
  {
    this.speedCorrected = 1.25f;
    yield return new WaitForSeconds(5f);
    this.speedCorrected = 1f;
  }

  public void Boom()
  {
    EffectManager.ShowBoomEffect(this["body"].target.gameObject, this);
  }

  public void Broken()
  {
    EffectManager.ShowBrokenEffect(this["body"].target.gameObject, this);
  }

  /// <summary>
  /// Passes the box collider's local size and world-space bounds centre along with the contact
  /// point.
  /// </summary>
  public void Frict(Vector3 point)
  {
    EffectManager.ShowFrictionEffect(this["body"].target.gameObject, this.GetComponent<BoxCollider>().size, this.GetComponent<BoxCollider>().bounds.center, point, this);
  }

  public void Drift()
  {
    EffectManager.ShowDriftEffect(this["body"].target.gameObject);
  }

  public void DriftSpeedUp()
  {
    this.StartCoroutine(EffectManager.ShowDriftSpeedUpEffect(this["body"].target.gameObject, this));
  }

  public void Freezed()
  {
    // Hands over this object's CarAICtrl component, which is null when the car has none.
    this.StartCoroutine(EffectManager.ShowFreezedEffect(this["body"].target.gameObject, this.GetComponent<CarAICtrl>()));
  }

  public void UseNOS()
  {
    this.StartCoroutine(EffectManager.ShowNOSEffect(this["nosgasroot"].target.gameObject, this));
  }

  public void UseFix()
  {
    this.StartCoroutine(EffectManager.ShowFixEffect(this["body"].target.gameObject));
  }

  public void UseMagnet()
  {
    this.StartCoroutine(EffectManager.ShowMagnetEffect(this["body"].target.gameObject));
  }

  public void UseDash()
  {
    this.StartCoroutine(EffectManager.ShowDashEffect(this["body"].target.gameObject));
  }

  public void UseSpeedUp()
  {
    this.StartCoroutine(EffectManager.ShowSpeedUpEffect(this["body"].target.gameObject, this));
  }

  public void UseFreeze()
  {
    this.StartCoroutine(EffectManager.ShowFreezeEffect(this["body"].target.gameObject));
  }

  public void UseShield()
  {
    this.StartCoroutine(EffectManager.ShowShieldEffect(this["body"].target.gameObject));
  }

  /// <summary>
  /// Null matches no case in InitAIDataCorrected.
  /// </summary>
  public enum AIType
  {
    Crash,
    Racing,
    Chase,
    Normal,
    Null,
  }

  /// <summary>
  /// Per-wheel state built by ConfigureWheel: the collider, the wheel and tire graphics, the
  /// wheel's role, and the velocities that UpdateWheelGraphics keeps between frames.
  /// </summary>
  public class Wheel
  {
    public WheelCollider collider;
    public Transform wheelGraphic;
    public Transform tireGraphic;
    public bool driveWheel;
    public bool steerWheel;
    public int lastSkidmark = -1;
    public Vector3 lastEmitPosition = Vector3.zero;
    /// <summary>
    /// Captured when the wheel is built in ConfigureWheel.
    /// </summary>
    public float lastEmitTime = Time.time;
    public Vector3 wheelVelo = Vector3.zero;
    public Vector3 groundSpeed = Vector3.zero;
  }
}
