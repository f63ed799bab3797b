/*
 * Moves a horizontal cannon carousel by swipes and shows the matching child of currentCannonBtn.
 * Update records the press position, and on release compares viewport x to step the index val
 * between 0 and 15. It then eases the object's x toward certainPos[val] at 15 units per second.
 * Reaching either end sets ovrPos and starts posWait, which for 0.2 seconds aims 2.5 units past
 * the end before easing back, giving a bounce. Start also shows a banner ad after half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine; 
using UnityEngine.EventSystems;

public class swipe : MonoBehaviour
{
    Vector3 firstPos;  
    Vector3 endPos;  
    /// <summary>
    /// Index of the selected cannon, from 0 to 15; certainPos needs at least 16 entries to cover
    /// it.
    /// </summary>
    int val;
    
    bool ovrPos;
    public List<float> certainPos = new List<float>();

    IEnumerator iswaitads()
    {
        yield return new WaitForSeconds(0.5f);
        AdsCotroller.banenrShowAds();
    }
    void Start()
    {
        StartCoroutine(iswaitads());
        Debug.Log("s");
    }
    public void Update()
    {
        // Swipes are read only while no UI element is selected.
        if (EventSystem.current.currentSelectedGameObject == null)
        {
            if (Input.GetMouseButtonDown(0))
            {
                firstPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
            }
            if (Input.GetMouseButtonUp(0))
            {
                // This cancels a pending posWait.
                StopCoroutine("posWait");
                ovrPos = false;
                endPos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
                // A release to the right of the press steps toward 0. A release at the same x
                // changes neither value, but the children are still refreshed.
                if (firstPos.x < endPos.x)
                {
                    if (val > 0)
                    {
                        val--;
                    }
                    // Also true when this step has just landed on 0, so going from 1 to 0 bounces
                    // as well.
                    if (val == 0)
                    {
                        ovrPos = true;
                        StartCoroutine("posWait");
                    }
                }
                if (firstPos.x > endPos.x)
                {
                    if (val < 15)
                    {
                        val++;
                    }
                    if (val == 15)
                    {
                        ovrPos = true;
                        StartCoroutine("posWait");
                    }
                }
                // Only the child whose index equals val stays active.
                for (int i = 0; i < GameObject.Find("currentCannonBtn").transform.childCount; i++)
                {
                    if (i == val)
                    {
                        GameObject.Find("currentCannonBtn").transform.GetChild(i).gameObject.SetActive(true);
                    }
                    else
                    {
                        GameObject.Find("currentCannonBtn").transform.GetChild(i).gameObject.SetActive(false);
                    }
                }

            }
        }

        if (!ovrPos)
        {
            transform.position = new Vector3(Mathf.MoveTowards(transform.position.x, certainPos[val], 15 * Time.deltaTime), transform.position.y, transform.position.z);
        }
        if (ovrPos)
        {
            // At 0 the overshoot target is certainPos plus 2.5; at 15 it is certainPos minus 2.5.
            if (val == 0)
            {
                transform.position = new Vector3(Mathf.MoveTowards(transform.position.x, certainPos[val] + 2.5f, 15 * Time.deltaTime), transform.position.y, transform.position.z);
            }
            if (val == 15)
            {
                transform.position = new Vector3(Mathf.MoveTowards(transform.position.x, certainPos[val] - 2.5f, 15 * Time.deltaTime), transform.position.y, transform.position.z);
            }

        }
    }


    IEnumerator posWait()
    {
        yield return new WaitForSeconds(0.2f);
        ovrPos = false;
    }

}
