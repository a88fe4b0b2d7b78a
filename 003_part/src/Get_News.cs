/*
 * Shows the news board. Start plays the entrance transition, fetches the news through UpdateData,
 * strips the reply down to its text, wraps it at changeLine characters and writes it to the
 * Content TextMesh. It then attaches a clipper tied to Content Slider and sizes the slider's
 * scroll range from the line count. Finally it sets flag, so OnGUI writes the text once more.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RequireComponent(typeof(UpdateData))]
public partial class Get_News : MonoBehaviour
{
    public UpdateData update;
    public string message;
    public Transform content;
    public int changeLine = 64;
    public float interval = 2.4f;

    private Vector2 startPoint = new Vector2(-38.4f, 14);
    private Transition transition;
    private bool flag = false;
    private bool oneTime = true;
    public virtual IEnumerator Start ()
    {
        // The state is set before the fetch, so getNews receives inquiry.
        GlobalVariable.state = stateType.inquiry;
        
        update = gameObject.GetComponent<UpdateData>();
        transition = gameObject.GetComponent<Transition>();
        gameObject.name = "Board News";
        yield return new WaitForEndOfFrame();
        yield return StartCoroutine(transition.transitionsMove());

        yield return StartCoroutine(update.getNews(GlobalVariable.state));

        message = filterMessage(update.serverMessage);
        message = StringProcess.composing(message, changeLine);
        
        content = GameObject.Find("Content").transform;
        content.GetComponent<TextMesh>().text = message;

        content.gameObject.AddComponent<clipper>().SetInfo(GameObject.Find("Content Slider"));
        setSliderBound(getHeight(message));

        flag = true;
    }

    public virtual void Update ()
    {

    }

    public virtual void OnGUI ()
    {
        // oneTime limits this to the first OnGUI call after Start finishes.
        if (flag == true && oneTime == true)
        {
            content.GetComponent<TextMesh>().text = message;
            oneTime = false;
        }
    }

    public virtual string filterMessage(string source)
    {
        string prefix = "news=";
        int count = new int();
        string result = null;

        count = source.IndexOf(prefix);
        count += prefix.Length;

        // Keeps the text after the first "news=" and drops the final character, e.g. "news=Hello;"
        // gives "Hello". Without the prefix, IndexOf gives −1, so the cut starts at index 4.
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

        // 2.4 per line, minus 35.5. 20 lines give 12.5, so top is 26.5 over a bottom of 14. 16
        // lines give 2.9, which is cut to 0, so top equals bottom and nothing scrolls.
        top = interval * count - 40.5f + 5;
        top = (top <= 5) ? 0 : top;
        top += startPoint.y;

        // Left and right are both startPoint.x, so the slider has no horizontal range.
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
} //the end of Get_News
