/*
 * Lets the player drag a mail filter list vertically. While the mouse is held on this collider,
 * vertical mouse movement is scaled and clamped into Mail_Filter.moveValue, and movingFlag marks a
 * drag in progress. Start looks up the filter, camera and mailbox by name, and only then sets
 * flag, which gates Update. Holding the button anywhere off the collider closes the panel: state
 * returns to mail, the Filter renderer is shown again and the whole root object is destroyed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class Filter_Control : MonoBehaviour {
    private Mail_Filter controlObj;
    private Camera usingCamera;

    public float topBound = 32;
    public float bottomBound = -32;
    public float leftBound;
    public float rightBound;

    private Vector2 startPoint = new Vector2(0, 0);
    private Vector2 mousePos;
    private Vector2 tempMousePos = new Vector2(0, 0);

    private bool firstTime = true;
    private float moveSpeed = 0.1f;
    private bool flag;

    private Mail_Generator mailbox;

    public virtual IEnumerator Start ()
    {
        yield return new WaitForEndOfFrame();
        // Mail Filter is looked up again each frame until it is found.
        while(!controlObj)
        {
            controlObj = GameObject.Find("Mail Filter").GetComponent<Mail_Filter>();
            yield return null;
        }
        while(!usingCamera)
            usingCamera = GameObject.Find("Board Camera").GetComponent<Camera>();

        mailbox = GameObject.Find("MailBox Generator").GetComponent<Mail_Generator>();
        flag = true;
    }

    // Update is called once per frame
    public virtual void Update ()
    {
        if(flag == true)
        {
            mousePos = Input.mousePosition;
            
            Ray ray = usingCamera.ScreenPointToRay(mousePos);
            RaycastHit hit;

            // Only hits within 20 units along the camera ray count.
            if(collider.Raycast(ray, out hit, 20.0f) && Input.GetMouseButton(0))
            {
                if(GlobalVariable.state == stateType.filter)
                {
                    // The first held frame only records the start point, so the list moves by
                    // mouse deltas instead of jumping.
                    if(firstTime)
                    {
                        firstTime = false;
                        tempMousePos = mousePos;
                        controlObj.movingFlag = true;
                    }
                    else
                    {
                        sliderWindow(mousePos, tempMousePos);
                        tempMousePos = mousePos;
                    }
                }
            }
            else if(Input.GetMouseButtonUp(0))
            {
                    firstTime = true;
                    controlObj.movingFlag = false;
            }
            else if(!collider.Raycast(ray, out hit, 20.0f) && Input.GetMouseButton(0))
            {
                GlobalVariable.state = stateType.mail;
                GameObject.Find("Filter").renderer.enabled = true;
                Destroy(transform.root.gameObject);
            }
        }
    }

    public virtual void sliderWindow(Vector2 newPos, Vector2 tempPos)
    {
        Vector3 move = new Vector3();
        move.y = controlObj.moveValue;
        // Each pixel of vertical movement shifts moveValue by 0.1. From 10, a 50-pixel upward drag
        // gives 15. The result is clamped to bottomBound..topBound, which is −32..32 by default.
        controlObj.moveValue = Mathf.Clamp(move.y + (newPos.y - tempPos.y) * moveSpeed, bottomBound, topBound);
    }

    public virtual void setBound(float top, float bottom, float left, float right)
    {
        topBound = top;
        bottomBound = bottom;
        leftBound = left;
        rightBound = right;
    }

} //the end of script
