/*
 * Lays out the world progress dots. Start places them from the unlocked world and marks current
 * and finished worlds. Update keeps dot 0 beside dot 1. WorldPanelController moves dots 1 and up
 * during scrolling, using the start positions and Animators saved here.
 */
using UnityEngine;

public class ProgressController : MonoBehaviour
{
    public HomeProgress[] _progress;
    public float[] _progressStartPosition;
    public Animator[] _progressAnim;

    private void Start()
    {
        _progressStartPosition = new float[_progress.Length];
        _progressAnim = new Animator[_progress.Length];
        // Dot 0 starts one 64-unit step per unlocked world before dot 1; with world 3 unlocked it
        // sits 128 units left. This line needs at least two dots.
        _progress[0].transform.localPosition = _progress[1].transform.localPosition - new Vector3(0.64f* 100f * (GameManager._unlockedWorld-1), 0f, 0f);

        for (int i = 0; i < _progress.Length; i++)
        {
            _progressStartPosition[i] = _progress[i].transform.localPosition.x;
            _progressAnim[i] = _progress[i].GetComponent<Animator>();

            // The current world gets a filled dot, and earlier worlds also get a check and a green
            // dot.
            if(GameManager._unlockedWorld-1 == i)
            {
                _progress[i]._fullDot.SetActive(true);
            }
            else if(GameManager._unlockedWorld-1 > i)
            {
                _progress[i]._fullDot.SetActive(true);
                _progress[i]._check.SetActive(true);
                _progress[i]._fullDot.GetComponent<SVGImporter.SVGImage>().color = new Color(131 / 255f, 208 / 255f, 141 / 255f, 1f);
            }
        }

    }
    private void Update()
    {
        // Each frame dot 0 follows dot 1 at a fixed 64-unit gap, replacing the offset set in
        // Start.
        _progress[0].transform.localPosition = _progress[1].transform.localPosition - new Vector3(0.64f * 100f, 0f, 0f);
    }
}
