/*
 * Represents one flame projectile. Launch stores its direction, scale time and end point and arms
 * Update. Update counts up, starts a single shrink once scaleTime has passed, and destroys the
 * object when it passes endPos on the axis named by movement. Move and Growth are coroutines run
 * by the spawner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Flame: MonoBehaviour {

    private bool isActive;
    private string movement;
    private float scaleTime;
    private Vector3 endPos;

    private bool isDecreasing;

    private float timer;
	
	// Update is called once per frame
	void Update () {

        if (isActive)
        {
            timer += Time.deltaTime;

            // isDecreasing makes the shrink start only once.
            if(timer >= scaleTime && isDecreasing == false)
            {
                StartCoroutine(Decrease(scaleTime));
                isDecreasing = true;
            }
            CheckPosition(movement);
        }
	}

    /// <summary>
    /// Only "left", "right" and "down" are checked; any other string never destroys the flame here.
    /// </summary>
    void CheckPosition(string movement)
    {
        if(movement == "left")
        {
            if(transform.position.x <= endPos.x)
            {
                Destroy(gameObject);
            }
        }
        else if (movement == "right")
        {
            if (transform.position.x >= endPos.x)
            {
                Destroy(gameObject);
            }
        }
        else if (movement == "down")
        {
            if (transform.position.y <= endPos.y)
            {
                Destroy(gameObject);
            }
        }
    }

    public void Launch(string mov, float st, Vector3 endPosition)
    {
        movement = mov;
        scaleTime = st;
        endPos = endPosition;
        isActive = true;
    }

    public IEnumerator Move(Vector3 startPosition, Vector3 endPosition, float time)
    {
        float i = 0;
        // With rate = 1/time, a time of 2 finishes after about 2 seconds. A last step that
        // overshoots 1 is clamped by Vector3.Lerp.
        float rate = 1 / time;
        while (i < 1)
        {
            i += Time.deltaTime * rate;
            transform.position = Vector3.Lerp(startPosition, endPosition, i);
            yield return null;
        }
    }

    public IEnumerator Growth(float time)
    {
        float i = 0;
        float rate = 1 / time;
        while (i < 1)
        {
            i += Time.deltaTime * rate;
            transform.localScale = Vector3.Lerp(new Vector3(0,0,0), new Vector3(1, 1, 1), i);
            yield return null;
        }
    }

    IEnumerator Decrease(float time)
    {
        float i = 0;
        float rate = 1 / time;
        while (i < 1)
        {
            i += Time.deltaTime * rate;
            // Shrinks to half size in x and y and to zero in z.
            transform.localScale = Vector3.Lerp(new Vector3(1, 1, 1), new Vector3(.5f, .5f, 0), i);
            yield return null;
        }
    }
}
