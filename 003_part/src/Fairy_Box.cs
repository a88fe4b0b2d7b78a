/*
 * Shows the player's fairy count against the fairy box limit as "count/limit", in red when the
 * count exceeds the limit at Start. Update rewrites only the text, when the count differs from
 * buffer, the last shown count.
 */
using UnityEngine;

[System.Serializable]
public class Fairy_Box : MonoBehaviour
{
    public int count;
    public int upperLimit;

    public int buffer;

    public void Start()
    {
        count = GlobalVariable.player.fairies.Length;
        buffer = count;
        upperLimit = GlobalVariable.player.getFairyBox();

        GetComponent<TextMesh>().text = count + "/" + upperLimit;
        if (count > upperLimit)
            renderer.material.color = Color.red;
        else
            renderer.material.color = Color.white;
    }

    public void Update()
    {
        count = GlobalVariable.player.fairies.Length;
        if (buffer != count)
        {
            buffer = count;
            GetComponent<TextMesh>().text = count + "/" + upperLimit;
        }
    }
}
