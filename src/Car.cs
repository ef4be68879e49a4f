/*
 * Drives a four-wheel car from input axes, on-screen button flags or device tilt, with the mode
 * picked by the shared DATA.gd options. Each Update derives a signed speed from the rear-left
 * wheel and lowers tyre grip as the body speeds up. It then picks drive, reverse, brake or coast
 * torque, steers the front wheels and sets engine pitch and volume. Trigger and collision
 * callbacks apply pickups, advance the checkpoint index resetCnt, teleport to the current reset
 * point, or crash the car once. MainControl's static FAIL, END and PAUSE flags override player
 * input, and once isCrashed is set the torque setters force zero motor and 90 brake torque.
 */
using UnityEngine;
using System.Collections;

public class Car : MonoBehaviour {
    public SoundEffects audioScript;
    public AudioSource audiosource;
    public GameObject explosion;

    public WheelCollider wfl;
    public WheelCollider wfr;
    public WheelCollider wrl;
    public WheelCollider wrr;

    /// <summary>
    /// Start fills in both curves and assigns wfc as every wheel's forward friction and wfc2 as
    /// every wheel's sideways friction.
    /// </summary>
    public WheelFrictionCurve wfc = new WheelFrictionCurve();
    public WheelFrictionCurve wfc2 = new WheelFrictionCurve();

    public Transform centerOfMass;

    float speed;
    float absSpeed;

    /// <summary>
    /// Update reads FW, BW, TL and TR alongside the input axes, so a held on-screen button acts
    /// like a full axis press; Start clears all five flags.
    /// </summary>
    public bool FW;
    public bool BW;
    public bool TL;
    public bool TR;
    public bool BR;

    public int torque;
    public float maxSpeed;
    public bool boostReady;
    public bool isBoosting;
    /// <summary>
    /// extraSpeed raises both the forward and the reverse speed cap, and extraTorque adds to drive
    /// torque; pickups only ever increase them and Start zeroes them.
    /// </summary>
    public float extraSpeed;
    public int extraTorque;
    public bool boostCount;

    /// <summary>
    /// resetPoint is indexed by resetCnt, so every reset point number the car can reach must be a
    /// valid index into this array.
    /// </summary>
    public Transform[] resetPoint;
    public int resetCnt;

    public bool brakesOn;

    public bool onIce;

    public bool isCrashed;

    public MainControl controlScript;
    public CameraSwingman camScript;
    public CameraSensor camSensScript;

    public int lastScore;

    /// <summary>
    /// These act on the AudioSource reached through audio, not on the audiosource field whose pitch
    /// and volume Update sets.
    /// </summary>
    public void audioPause() {
           audio.Pause();
       }
    public void audioUnPause() {
           audio.Play();
    }
    /// <summary>
    /// Resumes the audio half a second later through a coroutine, so the call itself returns at
    /// once.
    /// </summary>
    public void audioUnPause2()
    {
           StartCoroutine(audioUnPauseDelayed());
    }
    IEnumerator audioUnPauseDelayed()
    {
           yield return new WaitForSeconds(0.5f);
           audio.Play();
    }

    /// <summary>
    /// Pays part = 2000/(rpCount-1), in integer math, for each reset point past the first, plus a
    /// time bonus of up to one part that shrinks linearly and is zero from gameTime 360 on.
    /// Example: rpCount 5 gives part 500; resetCnt 3 gives 1000; gameTime 120 becomes 1200 and adds
    /// 500 - 500*1200/3600 = 334, for 1334. resetCnt 0 scores 0, and rpCount must be at least 2 or
    /// the division throws.
    /// </summary>
    int calcScore() {
        int score = 0;
        float gt = controlScript.gameTime;
        if (resetCnt != 0) {
            int part = 2000/(controlScript.rpCount-1);
            score = part*(resetCnt-1);
            gt *= 10;
            if (gt < 3600) {
                score += part - (part*(int)gt)/3600;
            }
        }
        return score;
            
    }

    void enableBoost() {
        StartCoroutine(yldBoost());
    }

    /// <summary>
    /// Only cuts motor torque; Update handles the rest because Finish sets MainControl.END before
    /// calling this.
    /// </summary>
    public void finishLevel(){
        SetMotorTorque(0);
    }

    /// <summary>
    /// Every collision plays the thump sound, but only FAIL or FAILF tags crash the car, and the
    /// isCrashed check makes the crash run once.
    /// </summary>
    void OnCollisionEnter(Collision collision) {
        audioScript.playThump();
        if (collision.gameObject.tag == "FAIL" || collision.gameObject.tag == "FAILF") {
            if (!isCrashed) {
                MainControl.FAIL = true;
                MeshRenderer[] mrs =this.GetComponentsInChildren<MeshRenderer>();
                foreach (MeshRenderer mr in mrs) {
                    mr.enabled = false;
                }
                // GameObject.Find returns only active objects, so cshadow and taillights must
                // exist and be active at this point or SetActive throws.
                GameObject.Find("cshadow").SetActive(false);
                GameObject.Find("taillights").SetActive(false);
                // These run before isCrashed is set, so they apply 0 motor and 30 brake torque;
                // later calls from Update get the crash values of 0 and 90.
                SetMotorTorque(0);
                SetBrakeTorque(30);
                Instantiate(explosion, transform.position, transform.rotation);
                isCrashed = true;
                audioScript.isCrashed = true;

            }
        }
    }

    void OnTriggerEnter(Collider other) {
        // puBoost, puSpeed and puTorque pickups are destroyed on contact, while a pdBoost pad
        // stays and boosts the car again each time it is entered.
        if (other.gameObject.tag == "puBoost") {
            audioScript.playPickup();
            enableBoost();
            Destroy(other.gameObject); 
        }
        else if (other.gameObject.tag == "puSpeed") {
            audioScript.playPickup();
            extraSpeed += 0.5f;
            Destroy(other.gameObject); 
        }
        else if (other.gameObject.tag == "puTorque") {
            audioScript.playPickup();
            extraTorque += 1;
            Destroy(other.gameObject); 
        }
        else if (other.gameObject.tag == "pdBoost") {
            audioScript.playPickup();
            enableBoost();
        }
        // Same crash sequence as OnCollisionEnter, for fail volumes that are triggers.
        if (other.gameObject.tag == "FAIL" || other.gameObject.tag == "FAILF") {
            if (!isCrashed) {
                MainControl.FAIL = true;
                MeshRenderer[] mrs =this.GetComponentsInChildren<MeshRenderer>();
                foreach (MeshRenderer mr in mrs) {
                    mr.enabled = false;
                }
                GameObject.Find("cshadow").SetActive(false);
                GameObject.Find("taillights").SetActive(false);
                SetMotorTorque(0);
                SetBrakeTorque(30);
                Instantiate(explosion, transform.position, transform.rotation);
                isCrashed = true;
                audioScript.isCrashed = true;

            }
        }
        // FAILR does not crash the car: it stops the body, cuts motor torque and teleports to the
        // highest reset point reached so far.
        if (other.gameObject.tag == "FAILR") {
            rigidbody.velocity = Vector3.zero;
            SetMotorTorque(0);
            transform.rotation = resetPoint[resetCnt].transform.rotation;
            transform.position = resetPoint[resetCnt].transform.position;
        }
        if (other.gameObject.tag == "resetPoint") {
            resetPoint rp = other.gameObject.GetComponent<resetPoint>();
            // Only a higher number advances resetCnt, so entering an earlier reset point again
            // never moves the respawn back.
            if (rp.num > resetCnt) {
                resetCnt = rp.num;
            }
        }
    }

    public void resetCar() {
        // Sets the camera sensor targets; the velocity stop and teleport match the reset button in
        // Update.
        camSensScript.targetHeight = 0.3f;
        camSensScript.targetDistance = 1.0f;
        rigidbody.velocity = Vector3.zero;
        SetMotorTorque (0);
        transform.position = resetPoint [resetCnt].transform.position;
        transform.rotation = resetPoint [resetCnt].transform.rotation;
    }

    /// <summary>
    /// While crashed, any requested value is replaced by 90 on all four wheels, so no later call
    /// can release the brakes.
    /// </summary>
    void SetBrakeTorque(float lbt) {
        if (isCrashed) {
            wfl.brakeTorque = 90;
            wfr.brakeTorque = 90;
            wrl.brakeTorque = 90;
            wrr.brakeTorque = 90;
        } else {
            wfl.brakeTorque = lbt;
            wfr.brakeTorque = lbt;
            wrl.brakeTorque = lbt;
            wrr.brakeTorque = lbt;
        }
    }

    /// <summary>
    /// All four wheels get the same torque, so the car is four-wheel drive and a negative value
    /// drives backward; while crashed the motor stays at 0.
    /// </summary>
    void SetMotorTorque(float ldt) {
        if (isCrashed) {
            wrl.motorTorque = 0;   
            wrr.motorTorque = 0;
            wfl.motorTorque = 0;
            wfr.motorTorque = 0;
        } else {
            wrl.motorTorque = ldt;   
            wrr.motorTorque = ldt;
            wfl.motorTorque = ldt;
            wfr.motorTorque = ldt;
        }
    }

    /// <summary>
    /// WheelFrictionCurve is a struct, so the curve is copied from wfl, only its stiffness is
    /// changed, and the copy is written to every wheel, which keeps the slip and value fields set
    /// in Start. Sideways stiffness is two thirds of forward: 0.6 gives 0.4, and on ice 0.06 and
    /// 0.04.
    /// </summary>
    void SetStiffness(float stf) {
        if (onIce) {
            stf /= 10;
        }
        WheelFrictionCurve tmp;
        tmp = wfl.forwardFriction;
        tmp.stiffness = stf;
        wfl.forwardFriction = tmp;   
        wfr.forwardFriction = tmp;
        wrl.forwardFriction = tmp;
        wrr.forwardFriction = tmp;
        tmp = wfl.sidewaysFriction;
        tmp.stiffness = stf/(1.5f);
        wfl.sidewaysFriction = tmp;
        wfr.sidewaysFriction = tmp;
        wrl.sidewaysFriction = tmp;
        wrr.sidewaysFriction = tmp;
    }

    /// <summary>
    /// Sets forward and sideways stiffness separately, without the ice division that SetStiffness
    /// applies.
    /// </summary>
    void SetStiffnessDual(float stFW, float stSW) {
        WheelFrictionCurve tmp;
        tmp = wfl.forwardFriction;
        tmp.stiffness = stFW;
        wfl.forwardFriction = tmp;   
        wfr.forwardFriction = tmp;
        wrl.forwardFriction = tmp;
        wrr.forwardFriction = tmp;
        tmp = wfl.sidewaysFriction;
        tmp.stiffness = stSW;
        wfl.sidewaysFriction = tmp;
        wfr.sidewaysFriction = tmp;
        wrl.sidewaysFriction = tmp;
        wrr.sidewaysFriction = tmp;
    }

    void Start () {
        // GENERAL is searched for first by its plain name, then under Canvas.
        GameObject go = GameObject.Find("GENERAL");
        if (go == null) {
            go = GameObject.Find("Canvas/GENERAL");
        }
        MainControl mc = go.GetComponent<MainControl>();
        camScript = GameObject.Find("Main Camera").GetComponent<CameraSwingman>();
        camSensScript = GameObject.Find("camCheck").GetComponent<CameraSensor>();

        // The mass centre is taken from the centerOfMass transform's local position.
        rigidbody.centerOfMass = centerOfMass.localPosition;

        // Update overwrites stiffness every frame through SetStiffness; the other curve fields set
        // here persist.
        wfc.extremumSlip = 1;
        wfc.extremumValue = 1000;
        wfc.asymptoteSlip = 2;
        wfc.asymptoteValue = 500;
        wfc.stiffness = 1;

        wfc2.extremumSlip = 1;
        wfc2.extremumValue = 1000;
        wfc2.asymptoteSlip = 2;
        wfc2.asymptoteValue = 500;
        wfc2.stiffness = 0.7f;

        wfl.sidewaysFriction = wfc2;    
        wfr.sidewaysFriction = wfc2;
        wrr.sidewaysFriction = wfc2;
        wrl.sidewaysFriction = wfc2;

        wfl.forwardFriction = wfc;
        wfr.forwardFriction = wfc;
        wrr.forwardFriction = wfc;
        wrl.forwardFriction = wfc;

        FW = false;
        BW = false;
        TR = false;
        TL = false;
        BR = false;

        // Ice uses ten times the base torque, while SetStiffness divides grip by ten there.
        if (onIce) {
            torque = 300;
        } else {
            torque = 30;
        }
        
        maxSpeed = 20;
        boostReady = true;
        extraSpeed = 0;
        extraTorque = 0;

        brakesOn = false;

        // With resetCnt 0, respawns go to resetPoint[0] until a higher-numbered reset point is
        // entered.
        resetCnt = 0;

        isCrashed = false;

        lastScore = 0;

    }

    void Update () {
        // Speed is wrl.rpm*0.188*3.14*60/1000, so 500 rpm gives about 17.7. It is negative when
        // the wheel turns backward, and the drive logic compares it with the speed cap.
        speed = (wrl.rpm * ( 0.188f ) * 3.14f);
        absSpeed = (wrl.rpm * ( 0.188f ) * 3.14f);
        speed = speed * 60 / 1000;
        absSpeed = absSpeed * 60 / 1000;
        // CameraSwingman.angleAdjust is shared: 180 once speed falls below -5, otherwise 0.
        if (speed < -5) {
            CameraSwingman.angleAdjust = 180;
        } else {
            CameraSwingman.angleAdjust = 0;
        }
        // Subtracting 2*speed from a negative value makes absSpeed its absolute value, used for
        // engine sound.
        if (absSpeed < 0f) {
            absSpeed -= 2 * speed;
        }

        // Grip falls with body speed: stiffness 1 up to 1, then 1 - 0.1085714*v, which reaches
        // 0.24 at 7 and stays there above it. At v = 4 this gives about 0.566.
        if (rigidbody.velocity.magnitude > 7) {
            SetStiffness(0.24f);
        }
        else if (rigidbody.velocity.magnitude > 1) {
            SetStiffness((-0.1085714f * (rigidbody.velocity.magnitude)) + 1f);
        }
        else {
            SetStiffness(1f);
        }

        // With FAIL or END set, input is ignored and motor torque is cut; the brake torque comes
        // from the control-type block below.
        if (MainControl.FAIL || MainControl.END) {
            SetMotorTorque(0);
            brakesOn = true;
        }
        else {
            // Drive applies while speed is under the cap (maxSpeed + extraSpeed, 20 by default)
            // and above -1, and reverse mirrors this. With only gas held at or above the cap, no
            // branch but coast matches, so the motor is cut until speed drops.
            if ((Input.GetAxis("Gas") == 1 || FW) && speed < maxSpeed + extraSpeed && speed > -1) {
                SetBrakeTorque(0);
                brakesOn = false;
                SetMotorTorque(torque+extraTorque);
            }
            else if ((Input.GetAxis("Brake") == 1 || BW) && speed > -maxSpeed - extraSpeed && speed < 1) {
                SetBrakeTorque(0);
                brakesOn = false;
                SetMotorTorque(-torque - extraTorque);
            } 
            else if ((Input.GetAxis("Gas") == 1 || FW) && speed < 0) {
                // Pressing gas while rolling back at -1 or faster, or brake while moving forward
                // at 1 or more, brakes at 50 instead of driving the other way.
                SetBrakeTorque(50);
                brakesOn = true;
            } 
            else if ((Input.GetAxis("Brake") == 1  || BW) && speed > 0) {
                SetBrakeTorque(50);
                brakesOn = true;
            }
            else {
                SetMotorTorque(0);
                SetBrakeTorque(0);
                brakesOn = false;
            }
        }

        // In control type 0, each frame of input steps wfl by optSteerRate toward ±21 and sets wfr
        // one step further. With rate 2, starting at 0 gives wfl 2 and wfr 4. The limit is checked
        // before the step, so wfl can reach 22.
        if (DATA.gd.optControlType == 0) {
           if (MainControl.FAIL || MainControl.END || MainControl.PAUSE) {
                SetMotorTorque(0);
                brakesOn = true;
                SetBrakeTorque(30);
           } else {
                if (Input.GetAxis("Horizontal") == 1 || (TR && !TL)) {
                   if (wfl.steerAngle < 21) {
                       wfl.steerAngle += DATA.gd.optSteerRate;
                       wfr.steerAngle = wfl.steerAngle + DATA.gd.optSteerRate; 
                   }
                } else if (Input.GetAxis("Horizontal") == -1 || (!TR && TL)) {
                   if (wfl.steerAngle > -21) {
                       wfl.steerAngle -= DATA.gd.optSteerRate;
                       wfr.steerAngle = wfl.steerAngle - DATA.gd.optSteerRate; 
                   }
                } else if (Input.GetAxis("Horizontal") == 0 || (!TR && !TL)) {
                   // With no steering input the wheels return by optSteerReturn per frame and snap
                   // to 0 inside ±3, so the return ends at exactly zero even when the angle is not
                   // a multiple of the step.
                   if (wfl.steerAngle < 3 && wfl.steerAngle > -3) {
                       wfl.steerAngle = 0;
                       wfr.steerAngle = 0;
                   } else if (wfl.steerAngle > 0) {
                       wfl.steerAngle -= DATA.gd.optSteerReturn;
                       wfr.steerAngle = wfl.steerAngle - DATA.gd.optSteerReturn;
                   } else if (wfl.steerAngle < 0) {
                       wfl.steerAngle += DATA.gd.optSteerReturn;
                       wfr.steerAngle = wfl.steerAngle + DATA.gd.optSteerReturn;
                   } 
               }
           }
       }

       if (DATA.gd.optControlType == 1) {
            if (MainControl.FAIL || MainControl.END || MainControl.PAUSE) {
                SetMotorTorque(0);
                brakesOn = true;
                SetBrakeTorque(30);
            } else {
                // Tilt within ±0.1 centres the wheels. The clamp test uses x*rate*25 but the angle
                // applied uses x*rate*16. With rate 2, x = 0.4 tests 20 and sets 12.8, while x =
                // 0.45 tests 22.5 and sets 21.
                if (Input.acceleration.x > 0.1f || Input.acceleration.x < -0.1f) {
                    if (Input.acceleration.x * DATA.gd.optSteerRate * 25 > 21) {
                        wfl.steerAngle = 21;
                        wfr.steerAngle = 21;
                    } else if (Input.acceleration.x * DATA.gd.optSteerRate * 25 < -21) {
                        wfl.steerAngle = -21;
                        wfr.steerAngle = -21;
                    } else {
                        wfl.steerAngle = Input.acceleration.x * DATA.gd.optSteerRate * 16;
                        wfr.steerAngle = Input.acceleration.x * DATA.gd.optSteerRate * 16;
                    }
                } else {
                    wfl.steerAngle = 0;
                    wfr.steerAngle = 0;
                }
            }
        }

        // The engine sound is silent below absSpeed 2 and plays at a fixed 0.3 volume above it.
        if (absSpeed < 2) {
            audiosource.volume = 0;
        } else {
            audiosource.volume = 0.3f;
        }

        // Pitch rises linearly from 0.6 at absSpeed 1 to 1.0 at 10, so 5.5 gives 0.8. At exactly 1
        // or 10 no branch matches and the previous pitch stays.
        if (absSpeed < 1) {
            audiosource.pitch = 0.6f;
        }
        else if (absSpeed > 1 && absSpeed < 10) {
            audiosource.pitch = ((0.4f / 9.0f) * absSpeed) + (0.6f - (0.4f / 9.0f));
        } else if (absSpeed > 10) {
            audiosource.pitch = 1.0f;
        }

        // The reset button teleports the car on every frame it is held.
        if (Input.GetButton("reset")) {
            rigidbody.velocity = Vector3.zero;
            SetMotorTorque(0);
            transform.position = resetPoint[resetCnt].transform.position;
            transform.rotation = resetPoint[resetCnt].transform.rotation;
    
        }
        if (Input.GetButton("Jump")) {
            audioUnPause();
        }

    }



    /// <summary>
    /// A second boost waits for the running one rather than stacking. Each lasts 2 s at 1.5 times
    /// the torque (45 off ice) and cap 25, then restores the torque and sets cap 20.
    /// </summary>
    IEnumerator yldBoost() {
        while (isBoosting) {
            yield return null;
        }
        isBoosting = true;
        int baseTorque = torque;
        torque = baseTorque * 3 / 2;
        maxSpeed = 25;
        yield return new WaitForSeconds(2);
        torque = baseTorque;
        maxSpeed = 20;
        isBoosting = false;
    }
        
}
