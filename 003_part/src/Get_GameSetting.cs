/*
 * Plays the shared Transition entrance when the object starts, adding a Transition component first
 * if none is attached. pullout then slides the object out to the right.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Get_GameSetting : MonoBehaviour {

    private float centerPosX;
    private float leftPosX = -96;
    private float rightPosX = 96;
    private float pulloutPercent;

    public virtual IEnumerator Start ()
    {

        if(!gameObject.GetComponent<Transition>())
            gameObject.AddComponent<Transition>();
        yield return StartCoroutine(gameObject.GetComponent<Transition>().transitionsMove());
    }


    public virtual void Update ()
    {
    
    }

    public virtual IEnumerator pullout()
    {
        // pulloutPercent grows by deltaTime, so the ease from centerPosX (0 unless set) to 96
        // takes about one second. It is never reset, so a later call skips the loop and only snaps
        // to rightPosX.
        while(pulloutPercent < 1)
        {
            float newPosX = Move.easeInOutCubic(centerPosX, rightPosX, pulloutPercent);
            transform.localPosition = new Vector3(newPosX, transform.localPosition.y, transform.localPosition.z);
            pulloutPercent = Mathf.Clamp(pulloutPercent + Time.deltaTime, 0, 1);
            yield return null;
        }
        // Ends on the exact target, in local position as the loop set it.
        transform.localPosition = new Vector3(rightPosX, transform.localPosition.y, transform.localPosition.z);
    }

} //the end of script
