/*
 * Builds a wave from its serialized descriptions. Start creates the lines, cannons and portals and
 * places portals from their line's spawn points. A coroutine then waits until LineCount equals the
 * number of described lines before spawning the enemy dashes. Lines get 1-based LineIndex values
 * in list order, and portals and dashes attach to the line whose index matches their _lineIndex.
 * DestroyEnemies tears the wave down. InstantiateNextWave waits for the line and cannon lists to
 * empty, then asks the active manager for the next wave. The manager type must be set before Start
 * and decides which manager is notified and whether enemies spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Wave : MonoBehaviour
{
    public bool _movePlayerLine;
    public List<BrickLine> lines;
    public List<BrickCannon> cannones;
    public List<BrickDash> enemies;
    public List<BrickPortal> portals;

    /// <summary>
    /// The line and cannon lists must drain to empty through their properties before
    /// InstantiateNextWave moves on. The dash list is read here, never added to.
    /// </summary>
    private List<EnemyLine> _linesList = new List<EnemyLine>();
    private List<Dash> _dashList = new List<Dash>();
    private List<Cannon> _cannonesList = new List<Cannon>();
    private List<Portal> _portalList = new List<Portal>();

    WaveState _waveState;
    bool _startGame;

    bool _setNumberOfLaps;
    bool _change;
    bool _test;

    /// <summary>
    /// Set only for HomeManager. It stops enemy spawning and the next-wave coroutine.
    /// </summary>
    bool _home;

    bool _slowDown;

    WorldManager _wm;
    TutorialManager _tm;
    ArcadeManager _am;
    int _numberOfLaps;
    int _lineCount;
    ManagerType _managerType;

    Pitagora _pitagora = new Pitagora();
    ShapeProperties _shape = new ShapeProperties();
    Square _square = new Square();
    Triangle _triangle = new Triangle();
    Circle _circle = new Circle();
    Linear _linear = new Linear();

    // Start is called before the first frame update
    void Start()
    {
        // Only the matching manager field is filled. The others stay null, and InstantiateNextWave
        // reads only the one matching _managerType.
        switch (_managerType)
        {
            case ManagerType.WorldManager:
                _wm = FindObjectOfType<WorldManager>();
                _wm.StartGame = true;
                break;

            case ManagerType.TutorialManager:
                _tm = FindObjectOfType<TutorialManager>();
                _tm.StartGame = true;
                break;

            case ManagerType.ArcadeManager:
                _am = FindObjectOfType<ArcadeManager>();
                _am.StartGame = true;
                break;

            case ManagerType.HomeManager:
                _home = true;
                break;
        }

        //Move player line
        if (_movePlayerLine)
        {
            EnemyLine playerLine = FindObjectOfType<Player>()._myLine;
            playerLine.RotateInPosition();
            playerLine._isPlayerLine = true;
            playerLine._lineType = LineType.HalfRotating;
            playerLine._time = 4.25f;
            playerLine._endRotation = new Vector3(0, 0, 107.5f);
        }

        //Instantiate Lines
        int count = 1;
        foreach (BrickLine brickLine in lines)
        {
            GameObject obj = Instantiate(brickLine.line);
            obj.transform.position = brickLine.linePosition;
            obj.transform.Rotate(brickLine.lineRotation);
            obj.transform.parent = gameObject.transform;

            EnemyLine line = obj.GetComponent<EnemyLine>();
            line._lineType = brickLine._lineType;
            line._time = brickLine._time;
            line.LineIndex = count;
            if (brickLine._lineType == LineType.Mobile)
            {
                line._endPos = brickLine._lineEndPosition;
                line._secondStartPosition = brickLine._lineSecondStartPositon;
            }
            else if (brickLine._lineType == LineType.Rotating || brickLine._lineType == LineType.HalfRotating)
            {
                line._lineImageOffSet = brickLine._lineImageOffSet;
                line._endRotation = brickLine._endRotation;
            }
            count++;
            _linesList.Add(line);
        }

        //Instantiate cannones
        foreach (BrickCannon brickCannon in cannones)
        {
            GameObject obj = Instantiate(brickCannon._cannon);

            // On the "9:18" ratio, a cannon at exactly x 0 moves to 0.3125, and one at exactly
            // 5.625 moves to 5.3125. The comparisons are exact, so any other x keeps its described
            // position.
            if (GameManager._screenRatio == "9:18" && brickCannon._cannonPosition.x == 0)
            {
                obj.transform.position = new Vector3(brickCannon._cannonPosition.x + 0.3125f, brickCannon._cannonPosition.y, 0);
            }
            else if (GameManager._screenRatio == "9:18" && brickCannon._cannonPosition.x == 5.625)
            {
                obj.transform.position = new Vector3(brickCannon._cannonPosition.x - 0.3125f, brickCannon._cannonPosition.y, 0);
            }
            else
            {
                obj.transform.position = brickCannon._cannonPosition;
            }
            obj.transform.Rotate(brickCannon._cannonRotation);
            obj.transform.parent = gameObject.transform;

            Cannon cannon = obj.GetComponent<Cannon>();
            cannon._startRotation = new Vector3(0, 0, brickCannon._howitzerZRotation);
            cannon._fireRate = brickCannon._fireRate;
            cannon._waitTime = brickCannon._waitTime;
            cannon._rotationTime = brickCannon._rotationTime;
            cannon._rotationDirection = brickCannon._rotationDirection;
            cannon._timeLaserCannonIsShooting = brickCannon._laserTimeBeforeDisappear;
  

            _cannonesList.Add(cannon);
        }

        //Portal instantiated
        foreach (BrickPortal brickPortal in portals)
        {
            GameObject obj = Instantiate(brickPortal._portal);

            Portal port = obj.GetComponent<Portal>();
            port._dash = brickPortal._dash;
            port._portalNumber = brickPortal._portalNumber;
            port._dashSpawnPoint = brickPortal._dashSpawnPoint;
            port._shapeDirection = brickPortal._shapeDirection;

            port._dashMoveType = brickPortal._dashMoveType;

            port._shapeForm = brickPortal._shapeForm;
            _portalList.Add(port);

            // A portal whose _lineIndex matches no line gets no parent and no MyLine.
            foreach (EnemyLine line in _linesList)
            {
                if (brickPortal._lineIndex == line.LineIndex)
                {
                    // Converts the 1-based configured spawn point to a 0-based index.
                    int _spawnPoint = brickPortal._dashSpawnPoint - 1;
                    obj.transform.parent = line.transform;
                    port.MyLine = line;
                    switch (brickPortal._dashMoveType)
                    {
                        case DashMovementType.Shape:
                            if (brickPortal._shapeForm == ShapeForm.Square)
                            {
                                // Offsets the portal from its spawn point by 0.1938 plus the
                                // configured offset on each axis.
                                obj.transform.localPosition = _shape.MoveTwoCoordinate(brickPortal._dashSpawnPoint, brickPortal._shapeDirection, line.GetComponent<EnemyLine>()._spawnPoints[_spawnPoint].localPosition, new Vector2(0.1938f + brickPortal._portalOffSet.x, 0.1938f + brickPortal._portalOffSet.y));
                                obj.transform.localEulerAngles = _square.Rotate(brickPortal._dashSpawnPoint, brickPortal._shapeDirection);
                            }
                            else if (brickPortal._shapeForm == ShapeForm.Triangle)
                            {
                                obj.transform.localPosition =  _triangle.MovePortal(brickPortal._dashSpawnPoint, line.GetComponent<EnemyLine>()._spawnPoints[_spawnPoint].localPosition, new Vector2(brickPortal._portalOffSet.x, brickPortal._portalOffSet.y));
                                obj.transform.localEulerAngles = _triangle.RotatePortal(brickPortal._dashSpawnPoint, brickPortal._shapeDirection);

                            }
                            break;

                        case DashMovementType.Linear:                            
                            // Offsets the portal along one axis by 0.26 plus the configured x
                            // offset.
                            obj.transform.localPosition = _linear.MoveOneCoordinate(brickPortal._dashSpawnPoint, line.GetComponent<EnemyLine>()._spawnPoints[brickPortal._dashSpawnPoint - 1].localPosition, 0.26f + brickPortal._portalOffSet.x);
                            obj.transform.localEulerAngles = _linear.Rotate(brickPortal._dashSpawnPoint);
                            break;

                        case DashMovementType.Circle:                            
                            LineImage _imageLine = line.GetComponentInChildren<LineImage>();
                            // Circle portals are parented to the LineImage child, not the line, so
                            // they turn with the image. The spawn point inside the portal gets a
                            // fixed local position.
                            obj.transform.parent = _imageLine.gameObject.transform;
                            port._portalSpawnPoint.transform.localPosition = new Vector3(0.3251222f, 0.0507f, 0);
                            float radius = _imageLine.circleRadius;
                            obj.transform.localPosition = _shape.MoveOneCoordinate(brickPortal._dashSpawnPoint, Direction.ClockWise, _imageLine.gameObject.transform.localPosition, -radius);
                            obj.transform.localEulerAngles = _circle.RotatePortal(brickPortal._dashSpawnPoint);
                            // Clockwise portals are mirrored with a 180-degree turn about Y.
                            if (port._shapeDirection == Direction.ClockWise)
                            {
                                obj.transform.Rotate(new Vector3(0, 180, 0));
                            }
                            break;
                    }

                }
            }
        }


        if (!_home)
        {
            StartCoroutine(CheckForSpawnEnemies());
        }
    }

    
    /// <summary>
    /// Checks once per frame. If LineCount never reaches the described count, no enemies spawn.
    /// </summary>
    IEnumerator CheckForSpawnEnemies()
    {
        while (lines.Count != _lineCount)
        {
            yield return null;
        }

        SpawnEnemies();
    }

    void SpawnEnemies()
    {
        // A Dash whose _lineIndex matches no line stays unparented at the prefab's position but
        // still receives its wait time, type and time below.
        foreach (BrickDash brickDash in enemies)
        {
            GameObject dashObj = Instantiate(brickDash.enemy);
            Dash dash = dashObj.GetComponent<Dash>();

            DashMovementType moveType = dash._moveType;

            foreach (EnemyLine line in _linesList)
            {
                if (brickDash._lineIndex == line.LineIndex)
                {
                    int _spawnPoint = brickDash._spawnPoint - 1;
                    switch (moveType)
                    {
                        case DashMovementType.Shape:
                            dashObj.transform.parent = line.transform;
                            dashObj.transform.localPosition = line.GetComponent<EnemyLine>()._spawnPoints[_spawnPoint].localPosition;
                            dashObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                            dash._endPosition = line.GetComponent<EnemyLine>()._spawnPoints[_shape.NextSpawnPoint(brickDash._spawnPoint, brickDash._shapeDirection, brickDash._shaperForm) - 1].localPosition;
                            Shape shape = dashObj.GetComponent<Shape>();
                            shape._direction = brickDash._shapeDirection;
                            shape._shapeForm = brickDash._shaperForm;
                            // Speed is the spacing between spawn points 0 and 1 divided by the lap
                            // time. For example, 3 units in 1.5 seconds gives 2.
                            float _hypotenuse = _pitagora.CalculateHypotenuse(line._spawnPoints[1].position, line._spawnPoints[0].position);
                            dash._speed = _hypotenuse / brickDash._time;
                            shape._spawnPoint = brickDash._spawnPoint;
                            break;

                        case DashMovementType.Linear:                            
                            dashObj.transform.parent = line.transform;
                            dashObj.transform.localPosition = line.GetComponent<EnemyLine>()._spawnPoints[_spawnPoint].localPosition;
                            dashObj.transform.localEulerAngles = _linear.Rotate(brickDash._spawnPoint);
                            // A half movement ends 0.26 past the third spawn point instead of at
                            // the next spawn point.
                            if (!brickDash._halfMovement)
                            {
                                dash._endPosition = line.GetComponent<EnemyLine>()._spawnPoints[_shape.NextSpawnPoint(brickDash._spawnPoint, Direction.Linear, ShapeForm.Square) - 1].localPosition;
                            }
                            else
                            {
                                dash._endPosition = _linear.MoveOneCoordinate(brickDash._spawnPoint, line.GetComponent<EnemyLine>()._spawnPoints[2].localPosition, 0.26f);
                            }
                            float distance = _pitagora.CalculateHypotenuse(line._spawnPoints[1].position, line._spawnPoints[0].position);
                            // Twice the shape speed. Distance 3 and time 3 give speed 2, which the
                            // portal reverses back to time 3.
                            dash._speed = distance / brickDash._time * 2;
                            break;

                        case DashMovementType.Circle:                            
                            LineImage _imageLine = line.GetComponentInChildren<LineImage>();
                            dashObj.transform.parent = _imageLine.gameObject.transform;
                            dashObj.transform.localPosition = line.GetComponent<EnemyLine>()._spawnPoints[0].localPosition;
                            // Circumference over time, using 3.14. Radius 1 and time 6.28 give
                            // speed 1.
                            dash._speed = _imageLine.circleRadius * 2 * 3.14f / brickDash._time;
                            dashObj.transform.eulerAngles = _circle.Rotate(brickDash._spawnPoint, brickDash._shapeDirection);
                            break;
                    }
                }
            }           

            dash.waitTime = brickDash._waitTime;
            dash._dashType = brickDash._dashType;
            dash.time = brickDash._time;

            // Set right after Instantiate, before the SecondaryPlayer's own Start builds its name
            // from the letter. A Dash that has a letter must carry a SecondaryPlayer.
            if (!string.IsNullOrEmpty(brickDash._letter))
                dashObj.GetComponent<SecondaryPlayer>()._letter = brickDash._letter;

            if (_slowDown)
                dash._slowDown = true;
        }

        if (_managerType==ManagerType.DifficultyTester && FindObjectOfType<DifficultyTester>().NumberOfPlayer == 0)
        {
            FindObjectOfType<DifficultyTester>().CalculatePlayerStep();
        }

    }

    public void DestroyEnemies()
    {
        // The destroy sound plays once per wave and only when dashes remain. Portal colliders are
        // disabled so no Dash is teleported during their destroy animation.
        _startGame = false;

        if (_dashList.Count > 0)
        {
            FindObjectOfType<AudioManager>().Play_EnemyDestry(FindObjectOfType<Player>().GetComponent<AudioSource>());
        }
        foreach (Dash dash in _dashList)
        {
            dash.StartToDestroy();
        }

        foreach (Portal port in _portalList)
        {
            port.GetComponent<CircleCollider2D>().enabled = false;
            port.GetComponent<Animator>().SetTrigger("Destroy");
        }

        foreach (Cannon cannon in _cannonesList)
        {
            cannon.StartToDisappear();
        }

        foreach (EnemyLine line in _linesList)
        {
            line.GetComponent<Animator>().SetTrigger("Destroy");
            line._move = false;
        }

        // In test mode, teardown stops before resetting the player line and spawning another wave.
        if (_test)
        {

            return;
        }

        // Outside the tutorial, a PowerUp must exist in the scene.
        if (_managerType != ManagerType.TutorialManager)
        {
            FindObjectOfType<Player>()._myLine.SetPositionZero();
            FindObjectOfType<PowerUp>()._button.GetComponent<Button>().interactable = true;
        }

        StartCoroutine(InstantiateNextWave());
    }

    public void SlowDownDash()
    {
        // Each call raises SlowdownValue on every current Dash, so repeated calls stack. Dashes
        // spawned later only get the _slowDown flag.
        foreach (Dash dash in _dashList)
        {
            dash._slowDown = true;
            dash.SlowdownValue++;
        }
    }

    public void BombDash()
    {
        // The upper bound is exclusive. With an empty list the index is 0, and the guard skips it.
        // Removing the chosen Dash keeps a second bomb from picking it again.
        int _x = Random.Range(0, _dashList.Count);
        if (_dashList.Count > 0)
        {
            _dashList[_x].StartToDestroy();
            _dashList.Remove(_dashList[_x]);
        }


    }

    /// <summary>
    /// Lines must empty first, then cannons, before any manager is asked.
    /// </summary>
    IEnumerator InstantiateNextWave()
    {
        while (_linesList.Count > 0)
        {
            yield return null;
        }
        while (_cannonesList.Count > 0)
        {
            yield return null;
        }

        switch (_managerType)
        {
            case ManagerType.WorldManager:
                // A world level continues only while lives remain, the level is not won and the
                // tutorial is not running.
                if (_wm.Life > 0 && !_wm.LevelWon && !_wm.Tutorial)
                {
                    _wm.InstantiateWave(false);
                }

                break;

            case ManagerType.TutorialManager:
                if (_tm.Life <= 0)
                {
                    _tm.ReloadGame();
                }
                else if (!_tm.LevelWon)
                {
                    _tm.InstantiateNewWave(false);
                }
                break;

            case ManagerType.ArcadeManager:
                // Arcade keeps spawning until told to stop. After that, unless arcade is finished,
                // it tries the character-unlock popup and loads the reward only when that returns
                // false.
                if (_am.Life > 0)
                {
                    if (!_am.StopWaveSpawning)
                    {
                        _am.InstantiateNewWave(false);
                    }
                    else if (!_am.IsArcadeFinished)
                    {
                        //Check new CharUnlocked
                        bool isTime = _am.OpenCharUnlockedPopup();


                        if (!isTime)
                        {
                            //Apri il reward scene
                            FindObjectOfType<ArcadeRewardPopup>().LoadReward();                            
                        }                                                                        
                    }
                }
                break;

        }
    }

    public bool StartGame { get => _startGame; set => _startGame = value; }
    public bool Change { get => _change; set => _change = value; }
    public bool Test { get => _test; set => _test = value; }
    /// <summary>
    /// Must be set before Start, which reads it to pick the manager.
    /// </summary>
    public ManagerType MyManagerType { get => _managerType; set => _managerType = value; }
    public WaveState WaveState { get => _waveState; set => _waveState = value; }
    public List<EnemyLine> LineList { get => _linesList; set => _linesList = value; }
    public List<Dash> DashList { get => _dashList; set => _dashList = value; }
    public List<Cannon> CannonList { get => _cannonesList; set => _cannonesList = value; }
    public List<Portal> PortalList { get => _portalList; set => _portalList = value; }
    public bool SlowDown { get => _slowDown; set => _slowDown = value; }
    public int LineCount { get => _lineCount; set => _lineCount = value; }
}
