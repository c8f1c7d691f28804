/*
 * Runs the swipeable world selector. Start caches button offsets and spacing, jumps the panel to
 * the unlocked world and shows its status. Each frame, Update measures every button's distance
 * from the centre marker and scales the SimulationWorld previews and ProgressController dots by
 * how far each button has moved. It then focuses the closest button and, unless dragging is set,
 * eases the panel toward it. StartDrag and EndDrag set and clear that flag.
 */
using UnityEngine;
using UnityEngine.UI;
using SVGImporter;

public class WorldPanelController : MonoBehaviour {

	public RectTransform panel;	
	public Button [] bttn;
    public RectTransform center;
	public Text _levelText;
    public GameObject _worldLock, _completedWorldBorder, _worldCheck, _comingSoonImage, _loadingIcon, _worldLevel;

    float[] distance;
	float[] startPosition;
	bool dragging = false;
	int bttnDistance;
	int minButtonNum;
    /// <summary>
    /// Level count per world, indexed by world number minus one; only the unlocked world's label
    /// reads it.
    /// </summary>
    int[] _numberOfLevelInAWorld = {15,25,25,0};
    SimulationWorld _world;
    ProgressController _progress;

    void Start()
    {
        int bttnLength = bttn.Length;
        distance = new float[bttnLength];
        startPosition = new float[bttnLength];
        for (int i = 0; i < bttn.Length; i++)
        {
            // Reference offsets that Update divides by, taken once at Start relative to x
            // 2.796875.
            startPosition[i] = bttn[i].transform.position.x - 2.796875f;
        }

        _world = FindObjectOfType<SimulationWorld>();
        _progress = FindObjectOfType<ProgressController>();

        // Spacing between the first two buttons, truncated to int; LerpToBttn targets multiples of
        // it.
        bttnDistance = (int)Mathf.Abs(bttn[1].GetComponent<RectTransform>().anchoredPosition.x - bttn[0].GetComponent<RectTransform>().anchoredPosition.x);
        // Start uses a fixed 300-unit step, so with world 3 unlocked the panel starts at x -600.
        panel.anchoredPosition = new Vector2((GameManager._unlockedWorld - 1) * -300, panel.anchoredPosition.y);

        CheckWorldStatus(GameManager._unlockedWorld);

    }

    void Update()
	{
		for (int i = 0; i < bttn.Length; i++)
        {

            // distance is unsigned and picks the focused button; _newDistance keeps the sign to
            // place previews on the correct side.
            distance[i] = Mathf.Abs(center.transform.position.x - bttn[i].transform.position.x);

            float _newDistance = bttn[i].transform.position.x - center.transform.position.x;

            // Index 0 is skipped because SimulationWorld and ProgressController pin item 0 to item
            // 1 in their own Update.
            if (i >= 1)
            {
                // Each preview scales its start x by the button's current offset over its start
                // offset. For example, at half the start offset, a preview that began at x 10 sits
                // at x 5.
                _world.world[i].transform.position = new Vector3((_world._worldStartPosition[i] ) * (_newDistance / startPosition[i]), 0f, 0f);
                _progress._progress[i].transform.localPosition = new Vector3((_progress._progressStartPosition[i]) * (_newDistance / startPosition[i]), _progress._progress[i].transform.localPosition.y, 0f);
            }
        }
		
		// On a tie, the loop below focuses each tied button, and the last one stays in
		// minButtonNum.
		float minDistance = Mathf.Min (distance);
		for(int a = 0; a < bttn.Length; a++)
		{			
			if(minDistance == distance[a])
			{
				minButtonNum = a;
                bttn[a].gameObject.SetActive(true);
                _progress._progressAnim[a].SetBool("Focus", true);
                
                // Runs every frame for the focused world, so the labels always match it.
                CheckWorldStatus(a + 1);

            }
			else
			{
                // Whenever button 1 is not the closest, every CannonBall under the Wave is
                // destroyed.
                if (a == 1)
                {
                    CannonBall[] _dashs = FindObjectOfType<Wave>().GetComponentsInChildren<CannonBall>();

                    foreach (CannonBall _d in _dashs)
                    {
                        Destroy(_d.gameObject);
                    }

                }

                _progress._progressAnim[a].SetBool("Focus", false);
                bttn[a].gameObject.SetActive(false);
            }
		}
		
		if (!dragging)
		{
			// The target is minus spacing times index, so with spacing 300 and button 2 focused
			// the panel eases toward -600.
			LerpToBttn (minButtonNum * -bttnDistance);
		} 
		
	}
	
	void LerpToBttn (int position)
	{	
		// At 60 fps the factor is about 0.17, so the panel covers about a sixth of the remaining
		// gap each frame and approaches the target without landing exactly on it.
		float newX = Mathf.Lerp (panel.anchoredPosition.x, position, Time.deltaTime * 10f);
		Vector2 newPosition = new Vector2 (newX, panel.anchoredPosition.y);
		
		panel.anchoredPosition = newPosition;
	}
	
	public void StartDrag ()
	{
		dragging = true;
	}
	
	public void EndDrag ()
	{
		dragging = false;
    }

    public void PlayLevel(int world)
    {
        // Only the unlocked world starts a level, and never while it is the coming-soon world.
        if (world == GameManager._unlockedWorld && world != GameManager._comingSoonWorld)
        {
            FindObjectOfType<CircleTransitionPanel>().Appear(world);
        }
    }

    void CheckWorldStatus(int focusWorld)
    {
        int _unlockedWorld = GameManager._unlockedWorld;
        int _worldNum = focusWorld - 1;

        // The coming-soon check comes first, so it wins over the unlocked, earlier and later
        // cases.
        if (focusWorld == GameManager._comingSoonWorld)
        {
            ManageUIComponents(0, 0, 0, 0, 1, 0);
        }
        else if (_unlockedWorld == focusWorld)
        {
            // The label shows the next level, so with 7 stored for world 2 it reads 8/25.
            _levelText.text = (GameManager._worldData["world_" + focusWorld.ToString()] + 1).ToString() + "/" + _numberOfLevelInAWorld[_worldNum].ToString();
            ManageUIComponents(1,0,0,0,0,1);
        }
        else if (_unlockedWorld > focusWorld)
        {
            // Earlier worlds get the check, green level icon and completed border.
            ManageUIComponents(0,0,1,1,0,1);
        }
        else if (_unlockedWorld < focusWorld)
        {

            // Later worlds show only the lock and level icon.
            ManageUIComponents(0,1,0,0,0,1);
        }
    }

    /// <summary>
    /// Each flag is 1 to show its element and anything else to hide it. The exception is _check,
    /// where values other than 0 or 1 leave the check and icon colour unchanged.
    /// </summary>
    private void ManageUIComponents(int _text, int _lock, int _check, int _completedWorld, int _comingSoon, int _worldL)
    {
        // TEXT MANAGER
        if (_text == 1) _levelText.enabled = true;
        else _levelText.enabled = false;

        // LOCK MANAGER
        if (_lock == 1) _worldLock.SetActive(true);
        else _worldLock.SetActive(false);

        // CHECK MANAGER
        if (_check == 1)
        {
            _worldLevel.GetComponent<SVGImage>().color = new Color(131 / 255f, 208 / 255f, 141 / 255f, 1f);
            _worldCheck.SetActive(true);
        }
        else if (_check == 0)
        {
            _worldLevel.GetComponent<SVGImage>().color = new Color(0.8f, 0.8f, 0.8f, 1f);
            _worldCheck.SetActive(false);
        }

        //WORLD COMPLETED MANAGER
        if (_completedWorld == 1) _completedWorldBorder.SetActive(true);
        else _completedWorldBorder.SetActive(false);

        //COMMING SOON MANAGER
        if (_comingSoon == 1)
        {
            _comingSoonImage.SetActive(true);
            _loadingIcon.SetActive(true);
        }
        else
        {
            _comingSoonImage.SetActive(false);
            _loadingIcon.SetActive(false);
        }

        //WORLD BUTTON LEVEL MANAGER
        if (_worldL == 1) _worldLevel.SetActive(true);
        else _worldLevel.SetActive(false);

    }

}
