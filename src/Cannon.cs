/*
 * Runs one cannon. StartLevel or EarlyStartLevel enables it. FixedUpdate then counts down an
 * optional start delay and fires a projectile each time the _myFireRate countdown runs out. Fire
 * spawns _projectile at _spawnPoint and aims it at the howitzer's _endPoint. Normal and Home shots
 * are CannonBalls re-parented under the Wave. Laser and HomeLaser shots are beams that stay on the
 * howitzer, and firing switches itself off after one of them. While firing, a positive
 * _rotationTime makes the howitzer sweep back and forth. StartToDisappear winds the cannon down,
 * and Destroy removes it from the Wave's CannonList, which needs the _wave cached by a start
 * method.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Cannon : MonoBehaviour
{
    /// <summary>
    /// Fire reads this to configure each shot. Normal and Home differ only in cannon-ball speed.
    /// Laser and HomeLaser fire a beam and then disable further firing.
    /// </summary>
    public enum CannonType
    {
        Normal, Laser, Home, HomeLaser
    }

    /// <summary>
    /// Element that compose cannon
    /// </summary>
    public GameObject _projectile, _howitzer;
    /// <summary>
    /// Each projectile is instantiated as a child of this transform and placed at its position.
    /// </summary>
    public Transform _spawnPoint;
    /// <summary>
    /// set fire rates and start wait time
    /// </summary>
    public float _fireRate, _waitTime, _rotationTime, _timeLaserCannonIsShooting;

    /// <summary>
    /// Right sweeps first toward negative z offsets; any other value mirrors the bounds.
    /// </summary>
    public CannonRotationDir _rotationDirection;
    public CannonType _cannonType;

    /// <summary>
    /// this set the amount for howitzer rotation
    /// </summary>
    public Vector3 _startRotation;


    /// <summary>
    /// Internal variables to manage, fire, projectile, fire rate and target
    /// </summary>
    public GameObject _myProjectile;
    /// <summary>
    /// Countdown to the next shot. Start and every Fire reload it from _fireRate, and FixedUpdate
    /// fires when it reaches zero.
    /// </summary>
    private float _myFireRate;
    private Animator _anim;
    /// <summary>
    /// Re-read in each Fire, so cannon balls aim wherever the swept barrel points at that moment.
    /// </summary>
    private Vector3 _endPointPosition;

    /// <summary>
    /// Used to manage start rotation, end rotation and angular rotation 
    /// </summary>
    private Vector3 _howitzerStartRotation, _howitzerEndRotation;

    /// <summary>
    /// _wait is true while the start delay counts down. _enableFire gates both shooting and
    /// sweeping. _firstLaserCannonToShoot marks the cannon that claimed DifficultyTester's
    /// first-laser flag.
    /// </summary>
    private bool _wait, _enableFire, _howitzerFlag, _rotatingHowitzer, _firstLaserCannonToShoot;

    /// <summary>
    /// Manages rotation angle limit
    /// </summary>
    private float _firstRotation, _secondRotation;


    /// <summary>
    /// Manages loop time
    /// </summary>
    private float currentTime;

    /// <summary>
    /// Manages wave calss
    /// </summary>
    private Wave _wave;

    // Use this for initialization
    void Start()
    {
        //Store the value to perform the rotation
        _howitzerStartRotation = _howitzer.transform.eulerAngles;
        // StartToRotateHowitzer turns toward this target.
        _howitzerEndRotation = _howitzer.transform.eulerAngles + _startRotation;

        _myFireRate = _fireRate;

        // A laser cannon with no positive delay pauses any DifficultyTester, and the first such
        // cannon claims FirstLaserCannonHasShoot. Every laser cannon then gets 0.35 s added to its
        // delay, so one configured with 0 waits 0.35 s before its first shot.
        if (_cannonType == CannonType.Laser)
        {
            if (_waitTime <= 0 && FindObjectOfType<DifficultyTester>())
            {
                DifficultyTester diff = FindObjectOfType<DifficultyTester>();
                diff.Pause();
                if (!diff.FirstLaserCannonHasShoot)
                {
                    _firstLaserCannonToShoot = true;
                    diff.FirstLaserCannonHasShoot = true;
                }
            }

            _waitTime += .350f;
        }

        // Initial target; Fire refreshes it before every shot.
        _endPointPosition = _howitzer.GetComponent<Howitzer>()._endPoint.position;
        _anim = GetComponent<Animator>();

        //Disable fire when start
        if (_waitTime > 0)
        {
            // With a delay pending, FixedUpdate runs the _waitTime countdown instead of the
            // fire-rate countdown, and the start methods do not fire immediately.
            _wait = true;
        }

        //set first and second rotation
        if (_rotationTime > 0)
        {
            // Sweep bounds depend on the cannon's height. Below y 1, the first bound is the
            // current z minus 32.5 and the second is 47.5 minus that; z 90 gives 57.5 and -10. A y
            // of exactly 9.11 matches none of the branches, so both bounds stay 0.
            _rotatingHowitzer = true;

            if (transform.position.y < 1)
            {
                _firstRotation = _howitzer.transform.eulerAngles.z - 32.5f;
                _secondRotation = 47.5f - _firstRotation;
            }
            else if (transform.position.y >= 1 && transform.position.y < 9.11f)
            {
                // The middle band uses a symmetric 48.5-degree sweep.
                _firstRotation = 48.5f;
                _secondRotation = _firstRotation;

            }
            else if (transform.position.y > 9.11f)
            {
                // Top band: z 300 gives a first bound of 18 and a second of 29.5.
                _firstRotation = _howitzer.transform.eulerAngles.z - 282f;
                _secondRotation = 47.5f - _firstRotation;

            }
        }
    }

    /// <summary>
    /// True until the first peak of the sweep wave is detected. Before that, the barrel only
    /// travels from rest to one bound; afterwards it swings between both bounds over a doubled
    /// period.
    /// </summary>
    bool firstTrip = true;
    /// <summary>
    /// A sliding window of the last three sweep-progress samples, used to detect that peak.
    /// </summary>
    float _pr_01, _pr_02, _pr_03;


    void FixedUpdate()
    {
        if (_enableFire)
        {
            if (!_wait)
            {
                _myFireRate -= Time.deltaTime;
                // Fire resets the countdown, so shots repeat every _fireRate seconds.
                if (_myFireRate <= 0)
                {
                    Fire();
                }
            }
            else
            {
                _waitTime -= Time.deltaTime;

                // When the delay ends the cannon shoots at once, and the fire-rate countdown takes
                // over from then on.
                if(_waitTime <= 0){

                    _wait = false;
                    Fire();

                }

            }
        }

        // Laser cannons clear _enableFire when they shoot, so their sweep freezes after each shot.
        if (!_wait && _rotatingHowitzer && _enableFire)
        {
            currentTime += Time.deltaTime;
            currentTime %= _rotationTime;

            var curProgress = currentTime / _rotationTime; // 0...1
            // Triangle wave that turns the 0..1 phase into 0→1→0. Phase 0.25 gives 0.5, phase 0.5
            // gives |0.5−1|·2 = 1, and phase 0.75 gives 0.5.
            curProgress = Mathf.Abs( (curProgress - Mathf.Floor(curProgress + 0.5f)) * 2 );
            
            if(firstTrip){

                // A zero means the slot has not been filled yet, so the first two samples only
                // fill the window.
                if (_pr_01 == 0)
                {
                    _pr_01 = curProgress;
                }
                else if (_pr_02 == 0)
                {
                    _pr_02 = curProgress;
                }
                else
                {

                    _pr_03 = curProgress;

                    // A middle sample above both of its neighbours means the wave just peaked.
                    // Doubling both _rotationTime and currentTime keeps their ratio, so the phase
                    // carries on without a jump.
                    if (_pr_01 < _pr_02 && _pr_02 > _pr_03)
                    {

                        firstTrip = false;
                        _rotationTime *= 2;

                        currentTime *= 2;

                    }

                    // Slide the window by one sample.
                    _pr_01 = _pr_02;
                    _pr_02 = _pr_03;

                }

            }

            if (_rotationDirection == CannonRotationDir.Right)
            {
                if (firstTrip)
                {
                    // On the first trip the barrel turns from rest to −_firstRotation. At the peak
                    // curProgress is about 1, which is the same point where the two-bound formula
                    // below starts, so the switch-over is seamless.
                    _howitzer.transform.eulerAngles = Vector3.Lerp(_howitzerStartRotation, _howitzerStartRotation + new Vector3(0, 0, -_firstRotation), curProgress);
                }
                else
                {
                    // Full swing between +_secondRotation (at progress 0) and −_firstRotation (at
                    // progress 1).
                    _howitzer.transform.eulerAngles = Vector3.Lerp(_howitzerStartRotation + new Vector3(0, 0, _secondRotation), _howitzerStartRotation + new Vector3(0, 0, -_firstRotation), curProgress);
                }

            }
            else
            {
                if (firstTrip)
                {
                    // Mirror of the Right case, using the opposite signs.
                    _howitzer.transform.eulerAngles = Vector3.Lerp(_howitzerStartRotation, _howitzerStartRotation + new Vector3(0, 0, _firstRotation), curProgress);
                }
                else
                {
                    _howitzer.transform.eulerAngles = Vector3.Lerp(_howitzerStartRotation + new Vector3(0, 0, -_firstRotation), _howitzerStartRotation + new Vector3(0, 0, _secondRotation), curProgress);
                }

            }

        }
    }

    /// <summary>
    /// Destroy the cannons and inform the manager that it need to be create a new cannon
    /// </summary>
    public void Destroy()
    {
        // Unity defers the object destruction to the end of the frame, so the list removal below
        // still runs.
        Destroy(gameObject);
        _wave.CannonList.Remove(this);
    }

    /// <summary>
    /// Only acts while firing is disabled. A laser cannon that has already shot has _enableFire
    /// cleared, so calling this again makes it fire once more.
    /// </summary>
    public void StartLevel(){

        if (!_enableFire)
        {

            _wave = FindObjectOfType<Wave>();
            
            if (!_wave.StartGame)
            {
                _wave.StartGame = true;
            }

            if (!_wait)
            {

                Fire();

            }

            _enableFire = true;
        }
    }

    /// <summary>
    /// Acts only while at most one EnemyLine exists. Unlike StartLevel it has no _enableFire guard,
    /// so each call that passes the check can fire again.
    /// </summary>
    public void EarlyStartLevel()
    {
        if (FindObjectsOfType<EnemyLine>().Length <= 1)
        {

            _wave = FindObjectOfType<Wave>();
            
            // In DifficultyTester mode with zero players, player steps are calculated before the
            // game is marked started.
            if(_wave.MyManagerType == ManagerType.DifficultyTester && FindObjectOfType<DifficultyTester>().NumberOfPlayer == 0){
                FindObjectOfType<DifficultyTester>().CalculatePlayerStep();
            }
            
            if (!_wave.StartGame)
            {
                _wave.StartGame = true;
            }

            if (!_wait)
            {

                Fire();

            }

            _enableFire = true;
        }
    }



   private void Fire(){

        _anim.SetTrigger("Fire");
        // Instantiating under _spawnPoint puts the projectile in the cannon's hierarchy; the next
        // line places it exactly at the spawn point.
        _myProjectile = Instantiate(_projectile, _spawnPoint);
        _myProjectile.transform.position = _spawnPoint.position;
        // Refreshed so the shot aims along the barrel's current rotation.
        _endPointPosition = _howitzer.GetComponent<Howitzer>()._endPoint.position;
        _myFireRate = _fireRate;
                
        switch(_cannonType){

            case CannonType.Normal:

                CannonBall cb = _myProjectile.GetComponent<CannonBall>();
                cb.EndPosition = _endPointPosition;
                // Re-parenting to the Wave stops the ball from following the sweeping howitzer.
                _myProjectile.transform.parent = _wave.transform;

                break;

            case CannonType.Laser:

                // Only when a DifficultyTester exists: it is paused if the Player is at y ≤ 1.375,
                // and shots from the first laser cannon are counted.
                if (FindObjectOfType<DifficultyTester>())
                {
                    DifficultyTester diff = FindObjectOfType<DifficultyTester>();

                    if (FindObjectOfType<Player>().gameObject.transform.position.y <= 1.375f)
                    {
                        diff.Pause();
                    }

                    if (_firstLaserCannonToShoot)
                    {
                        diff.TimesFirstCannonShoot++;
                    }

                }

                // A laser fires only once; sweeping and firing stay off until something sets
                // _enableFire again.
                _enableFire = false;

                // With zero local rotation the beam points along the barrel and follows its sweep.
                _myProjectile.transform.parent = _howitzer.transform;
                _myProjectile.transform.localEulerAngles = Vector3.zero;
                _myProjectile.GetComponentInChildren<Beam>().TimeLaserIsShooting = _timeLaserCannonIsShooting;

                break;

            case CannonType.Home:

                CannonBall cbt = _myProjectile.GetComponent<CannonBall>();

                cbt.EndPosition = _endPointPosition;
                // A Home ball reaches its target in about 1.61 s instead of CannonBall's default
                // of about 2.29 s.
                cbt.SpeedTime = 1.607143f;
                _myProjectile.transform.parent = _wave.transform;

                break;

            case CannonType.HomeLaser:

                // Same as Laser, minus the DifficultyTester bookkeeping.
                _enableFire = false;

                _myProjectile.transform.parent = _howitzer.transform;
                _myProjectile.transform.localEulerAngles = Vector3.zero;
                _myProjectile.GetComponentInChildren<Beam>().TimeLaserIsShooting = _timeLaserCannonIsShooting;

                break;


        }
   }

    /// <summary>
    /// Only the last projectile is handled. A Normal ball plays its Destroy animation, a Laser beam
    /// is removed at once, and Home or HomeLaser projectiles are left alone.
    /// </summary>
    public void StartToDisappear()
    {

        if (_myProjectile != null)
        {
            if (_cannonType == CannonType.Normal)
            {
                _myProjectile.GetComponent<Animator>().SetTrigger("Destroy");
            }
            else if(_cannonType == CannonType.Laser)
            {
                Destroy(_myProjectile);
            }
        }

        _anim.SetTrigger("Destroy");
        _enableFire = false;
    }

    /// <summary>
    /// void to rotate howitzer
    /// </summary>
    /// <returns></returns>
    public IEnumerator StartToRotateHowitzer()
    {
        // i goes from 0 to 1 in about 0.33 s, at rate 1/0.33 per second; Vector3.Lerp clamps any
        // overshoot.
        float i = 0;
        //set rotation rate
        float rate = 1 / 0.33f;

        while (i < 1)
        {
            i += Time.deltaTime * rate;
            _howitzer.transform.eulerAngles = Vector3.Lerp(_howitzerStartRotation, _howitzerEndRotation, i);
            yield return null;
        }

        // The reached rotation becomes the base for the FixedUpdate sweep. The sweep bounds
        // computed in Start are not recalculated.
        _howitzerStartRotation = _howitzer.transform.eulerAngles;
    }
    /// <summary>
    /// Get and Set variable enablefire
    /// </summary>
    public bool EnableFire
    {
        get {

            return _enableFire;

        }
        set {

            _enableFire = value;
        
        }
    }

    /// <summary>
    /// When true, each laser shot increments DifficultyTester.TimesFirstCannonShoot.
    /// </summary>
    public bool FirstLaserCannonThatShoot{

        get{

            return _firstLaserCannonToShoot;

        }
        set{

            _firstLaserCannonToShoot = value;

        }

    }


}
