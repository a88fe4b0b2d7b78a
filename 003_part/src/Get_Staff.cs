/*
 * Shows the staff board the same way as the news board, but from a "staff=" reply. Start plays the
 * entrance transition, fetches the staff text through UpdateData, strips and wraps it, and writes
 * it to the Content TextMesh. It then attaches a clipper for Content Slider and sets the slider's
 * scroll range from the line count.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(UpdateData))]
public partial class Get_Staff : MonoBehaviour {

    public UpdateData update;
    public string message;
    public Transform content;
    public int changeLine = 64;
    public float interval = 2.4f;

    private Vector2 startPoint = new Vector2(-38.4f, 14);
    private Transition transition;

	public virtual IEnumerator Start ()
	{
	    update = gameObject.GetComponent<UpdateData>();
        transition = gameObject.GetComponent<Transition>();
        gameObject.name = "Board Staff";
        yield return new WaitForEndOfFrame();
        
        yield return StartCoroutine(transition.transitionsMove());

        // The fetch gets whatever state is current. The state becomes inquiry only after the board
        // is filled.
        yield return StartCoroutine(update.getStaff(GlobalVariable.state));

        message = filterMessage(update.serverMessage);
        message = StringProcess.composing(message, changeLine);

        content = GameObject.Find("Content").transform;
        content.GetComponent<TextMesh>().text = message;

        content.gameObject.AddComponent<clipper>().SetInfo(GameObject.Find("Content Slider"));
        setSliderBound(getHeight(message));

        GlobalVariable.state = stateType.inquiry;
	}

    // Update is called once per frame
	public virtual void Update ()
	{
	
	}

    public virtual string filterMessage(string source)
    {
        string prefix = "staff=";
        int count = new int();
        string result = null;

        count = source.IndexOf(prefix);
        count += prefix.Length;

        // Keeps the text after the first "staff=", minus its last character, e.g. "staff=Team;"
        // gives "Team".
        result = source.Substring(count, source.Length - count - 1);
        
        return result;
    }

    public virtual void setSliderBound(int count)
    {
        Text_Slider ts = null;
        float top = new float();

        ts = GameObject.Find("Content Slider").GetComponent<Text_Slider>();
        ts.controlObj.transform.localPosition = new Vector3(startPoint.x, ts.controlObj.transform.localPosition.y, ts.controlObj.transform.localPosition.z);
        ts.controlObj.transform.localPosition = new Vector3(ts.controlObj.transform.localPosition.x, startPoint.y, ts.controlObj.transform.localPosition.z);

        // Same range rule as the news board, at 2.4 per line. 17 lines give 40.8 − 35.5 = 5.3, so
        // top is 19.3 above the bottom of 14. At 5 or less, the range collapses to none.
        top = interval * count - 40.5f + 5;
        top = (top <= 5) ? 0 : top;
        top += startPoint.y;

        ts.setBound(top, startPoint.y, startPoint.x, startPoint.x);
    }

    /// <summary>
    /// The height of the composed text in lines, which setSliderBound multiplies by interval:
    /// one line more than the "\n" in it.
    /// </summary>
    public virtual int getHeight(string text)
    {
        return text.Split('\n').Length;
    }
} //the end of Get_Staff 
