/*
 * Fills one entry of the task list. Its GameObject name, task_<id>_<index> as set by
 * Task_Generator.taskGenerate, gives the row index. After a frame it finds the generator and
 * writes that task's name into the child called "Task Unit Title". It ignores or logs the other
 * children.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Task_Unit : MonoBehaviour
{
    private Task_Generator  tasks;
    private string[]        info    = null;
    private string          dbID    = null;
    private int             index;

	// Use this for initialization
	public virtual IEnumerator Start ()
    {
        yield return new WaitForEndOfFrame();
        tasks = (Task_Generator)FindObjectOfType(typeof(Task_Generator));

        this.setInfo();
        this.mailSet();
    }

    public virtual void setInfo()
    {
        // Example: "task_17_3" gives dbID "17" and index 3, the task's position in the generator's
        // tasks array.
        info    = this.gameObject.name.Split(new char[1] { '_' });
        dbID    = info[1];
        index   = int.Parse(info[2]);
    }

    public virtual void mailSet()
    {
        Transform[] viewPartList = this.GetComponentsInChildren<Transform>();

        foreach (Transform part in viewPartList)
        {
            if (part.name == this.gameObject.name)
                continue;

            switch (part.name)
            {
                case "Task Unit Confirm":
                    break;

                case "Task Unit Frame":
                    break;

                case "Task Unit Title":
                    this.setTitle(part);
                    break;

                default:
                    Debug.Log("SubObject no one own the name, " + part.name);
                    break;
            }
        }
    }


    public virtual void setTitle( Transform part )
    {
        string  content = null;

        // This is passed to StringProcess.composing with 40, compared with 26 for the detail
        // pop-up's title.
        content = tasks.tasks[index].name;
        content = StringProcess.composing(content, 40);
        part.GetComponent<TextMesh>().text = content;
    }

    public virtual void Main() { }
}
