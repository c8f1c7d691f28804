using UnityEngine;
using UnityEngine.UI;



/// <summary>
/// Keeps the focused world button scaled up and snaps the scroll panel to whichever button sits
/// closest to the center marker once dragging ends.
/// </summary>
public class WorldCarouselController : MonoBehaviour
{
    //Needed to move the panel
    public RectTransform panel;
    public GameObject[] bttn;
    public RectTransform center;

    public LevelButton[] _levelBttns;

    private float[] distance;

    private bool dragging = false;

    private int bttnDistance;            //Gets the distance between the centers of the buttons
    private int minButtonNum;           //It will save the index with the closest distance
    private int _focusedWorld;

    private void Start()
    {
        int bttnLength = bttn.Length;            //Gets the amount og buttons made, to inistialize the distances
        distance = new float[bttnLength];

        //Get the distance between buttons
        bttnDistance = (int)Mathf.Abs(bttn[1].GetComponent<RectTransform>().anchoredPosition.x - bttn[0].GetComponent<RectTransform>().anchoredPosition.x);
        // Maps the unlocked world count, which starts at 1, to a button index and clamps it to the
        // last button. For example, with 5 buttons and _unlockedWorld 7 the index is 4, and with
        // _unlockedWorld 3 it is 2.
        int worldToOpen = 0;

        if(GameManager._unlockedWorld > bttn.Length)
        {
            worldToOpen = bttn.Length - 1;
        }
        else
        {
            worldToOpen = GameManager._unlockedWorld - 1;
        }

        // Uses a fixed 300 units per world for the opening offset, so this only lines up with the
        // Update snapping while the buttons are laid out 300 apart.
        panel.anchoredPosition = new Vector2 (worldToOpen * -300, panel.anchoredPosition.y);

        foreach(LevelButton pnl in _levelBttns)
        {
            pnl.UpdateGraphics(worldToOpen);
        }

        // Starts the opened world at the same 2x focus scale that Update gives the nearest button,
        // so it does not visibly pop on the first frame.
        bttn[worldToOpen].transform.localScale = new Vector3(2f, 2f, 2f);
    }

    private void Update()
    {
        for (int i = 0; i < bttn.Length; i++)           //I will run the loop in all the bttns
        {
            // Measures in world space, so the nearest button is still found correctly while the
            // panel is moving.
            distance[i] = Mathf.Abs(center.transform.position.x - bttn[i].transform.position.x);        //Linesmater distance from the Middle one
        }

        float minDistance = Mathf.Min(distance);            //Gets the minimum value from the array

        for (int a = 0; a < bttn.Length; a++)
        {
            // Exact float equality is fine here because minDistance was taken from this same
            // array. If two buttons tie, the later index wins.
            if(minDistance == distance[a])
            {
                minButtonNum = a;                                //Index that is closer to the centre

                bttn[a].transform.localScale = new Vector3(2f, 2f, 2f);

                // Each button's GameObject name must parse as an integer world number, or
                // int.Parse throws every frame.
                _focusedWorld = int.Parse(bttn[a].gameObject.name);
            }
            else
            {
                bttn[a].transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }

        //Sets the method if we are not dragging the system to lerp to the closest distance
        if (!dragging)
        {
            // The target offset is the negative of index times spacing. For example, with a
            // spacing of 300, index 2 targets x = -600.
            LerpToBttn(minButtonNum * -bttnDistance);

            foreach(LevelButton pnl in _levelBttns)
            {
                pnl.UpdateGraphics(_focusedWorld);
            }

        }


    }

    void LerpToBttn(int position)
    {
        // Lerping by deltaTime * 10 closes about a sixth of the remaining gap per frame at 60 fps.
        // It eases in without ever landing exactly, so the snap keeps running every frame.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 10);           //Times 10 for making it faster
        Vector2 newPos = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newPos;            //Makes the change on the panel
    }

    /// <summary>
    /// Expected to be wired to the scroll drag begin and end events. Snapping stays suspended
    /// between StartDrag and EndDrag.
    /// </summary>
    public void StartDrag()
    {
        dragging = true;
    }

    public void EndDrag()
    {
        dragging = false;
    }
}
