/*
 * Instantiates wave prefabs as children of this Level. The index is the WaveNumber of the manager
 * named by ManagerType, found in the scene, so ManagerType must be set first and the number must
 * be inside waves. NewWave creates a wave, while InstantiateNextWave destroys the current one
 * before creating the next. For tutorial and arcade, the wave is also told its manager type.
 */
using UnityEngine;

public class Level : MonoBehaviour {

    public GameObject[] waves;
    private GameObject wave;

    private ManagerType _managerType;

    public void NewWave()
    {
        // Other ManagerType values match no case and create nothing.
        switch(_managerType)
        {
            case ManagerType.WorldManager:

                int _waveNumber;

                _waveNumber = GameObject.FindObjectOfType<WorldManager>().WaveNumber;
                
                // Unlike the other two cases, this one doesn't set the Wave's MyManagerType.
                wave = Instantiate(waves[_waveNumber]) as GameObject;
                wave.transform.parent = gameObject.transform;
                break;

            case ManagerType.TutorialManager:
                _waveNumber = GameObject.FindObjectOfType<TutorialManager>().WaveNumber;
                
                wave = Instantiate(waves[_waveNumber]) as GameObject;
                wave.transform.parent = gameObject.transform;
                wave.GetComponent<Wave>().MyManagerType = _managerType;
                break;

            case ManagerType.ArcadeManager:
                _waveNumber = GameObject.FindObjectOfType<ArcadeManager>().WaveNumber;
               
                wave = Instantiate(waves[_waveNumber]) as GameObject;
                wave.transform.parent = gameObject.transform;
                wave.GetComponent<Wave>().MyManagerType = _managerType;
                break;
        }
       
    }

    public void InstantiateNextWave()
    {
        switch (_managerType)
        {
            case ManagerType.WorldManager:
                int _waveNumber = GameObject.FindObjectOfType<WorldManager>().WaveNumber;
                // Unity destroys the old wave at the end of the frame, so it briefly exists
                // alongside the new one.
                Destroy(wave);
                wave = Instantiate(waves[_waveNumber]) as GameObject;
                wave.transform.parent = gameObject.transform;
                break;

            case ManagerType.TutorialManager:
                _waveNumber = GameObject.FindObjectOfType<TutorialManager>().WaveNumber;
                Destroy(wave);
                wave = Instantiate(waves[_waveNumber]) as GameObject;
                wave.transform.parent = gameObject.transform;
                wave.GetComponent<Wave>().MyManagerType = _managerType;
                break;

            case ManagerType.ArcadeManager:
                _waveNumber = GameObject.FindObjectOfType<ArcadeManager>().WaveNumber;
                Destroy(wave);
                wave = Instantiate(waves[_waveNumber]) as GameObject;
                wave.transform.parent = gameObject.transform;
                wave.GetComponent<Wave>().MyManagerType = _managerType;
                break;
        }      
    }

    private void Destroy()
    {
        // Destroys only the current instance; the waves prefab array is untouched.
        Destroy(wave);
    }

    public ManagerType ManagerType { get { return _managerType; } set { _managerType = value; } }

}
