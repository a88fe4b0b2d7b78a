/*
 * Shows one task's details as a pop-up. When spawned, it finds the Task_Generator and grows from a
 * tiny scale while a shared dark curtain fades in. Only then does it read the generator's
 * currectTaskIndex and fill its named child parts from that task. The index must already be set,
 * which Task_Generator.callFunction does just before instantiating this prefab. exit plays the
 * reverse, returns GlobalVariable.state to Board and destroys the pop-up. It relies on the curtain
 * that appear found or created.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class Task_Detail : MonoBehaviour
{
    private Task_Generator  tasks;
    private string[]        info    = null;
    private string          dbID    = null;
    private int             classification;
    private int             index;
    private int             nr;
    private int             spVar;


    // Use this for initialization
    public virtual IEnumerator Start()
    {
        // Nothing is filled until appear has run to the end, about half a second at speed 2, so
        // the texts show whatever the prefab holds while the pop-up grows.
        yield return new WaitForEndOfFrame();
        tasks = (Task_Generator)FindObjectOfType(typeof(Task_Generator));
        yield return StartCoroutine(this.appear());

        // setInfo must run before taskSet, because every setter indexes tasks.tasks with the index
        // it stores.
        this.setInfo();
        this.taskSet();
    }

    public virtual void setInfo()
    {
        // This is a position in the generator's tasks array, parsed from the clicked unit's name.
        // It is read once, so a later change to currectTaskIndex does not affect a pop-up that is
        // already open.
        this.index = this.tasks.currectTaskIndex;
    }

    public virtual void taskSet()
    {
        // GetComponentsInChildren returns this object itself and every nested child, which is why
        // the root is skipped by name below.
        Transform[] viewPartList = this.GetComponentsInChildren<Transform>();

        foreach (Transform part in viewPartList)
        {
            if (part.name == this.gameObject.name)
                continue;

            // Parts are matched by exact GameObject name. Cases that only break are left as the
            // prefab built them. Any other name is logged and ignored.
            switch (part.name)
            {
                case "Board Camera":
                    break;

                case "Task Detail Back":
                    this.setBack(part);
                    break;

                case "Task Detail Background":
                    break;

                case "Task Detail Confirm":
                    this.setConfirm(part);
                    break;

                case "Task Detail Content":
                    this.setContent(part);
                    break;

                case "Task Detail Demand":
                    break;

                case "Task Detail Demand Item":
                    this.setDemandItem(part);
                    break;

                case "Task Detail Frame":
                    break;

                case "Task Detail Reward":
                    break;

                case "Task Detail Reward Exp":
                    this.setRewardExp(part);
                    break;

                case "Task Detail Reward Item":
                    this.setRewardItem(part);
                    break;

                case "Task Detail Title":
                    this.setTitle(part);
                    break;

                case "Task Detail Trustor":
                    this.setTrustor(part);
                    break;

                default:
                    Debug.Log("SubObject no one own the name, " + part.name);
                    break;
            }
        }
    }


    public virtual void setBack( Transform part )
    {
        Button  dataInside  = null;

        dataInside = part.GetComponent<Button>();
        // Back is always pressable, whereas Confirm depends on the task check.
        dataInside.canPress = true;
    }


    public virtual void setConfirm( Transform part )
    {
        Button  dataInside  = null;

        dataInside = part.GetComponent<Button>();
        // Confirm's pressable state is decided once, when the pop-up is filled, from the backpack
        // check. It is not re-checked later.
        dataInside.canPress = this.taskVerification();
    }


    public virtual void setContent( Transform part )
    {
        string  content = null;

        content = this.tasks.tasks[this.index].description;
        // The description is passed to StringProcess.composing with 38, the title below with 26,
        // and Task_Unit's list title with 40.
        content = StringProcess.composing( content, 38 );

        part.GetComponent<TextMesh>().text = content;
    }


    public virtual void setRewardExp( Transform part )
    {
        string  content = null;

        // A zero experience reward hides the whole line by disabling its renderer, rather than
        // showing an empty text.
        if (this.tasks.tasks[this.index].rewardExp == 0)
            part.renderer.enabled = false;
        else
        {
            // For example, a rewardExp of 50 gives "經驗值 50 點".
            content = "經驗值 " + this.tasks.tasks[this.index].rewardExp + " 點";
            part.GetComponent<TextMesh>().text = content;
        }
    }


    public virtual void setDemandItem( Transform part )
    {
        string  content = null;

        // A task that asks for no material hides the line, as setRewardExp does for a zero
        // reward. material is the item's number in propsDatabase.
        if (this.tasks.tasks[this.index].materialCount == 0)
            part.renderer.enabled = false;
        else
        {
            // material is parsed only on this branch, where materialCount is non-zero. For
            // material "3" and count 2 the line reads propsDatabase[3].name followed by "X2".
            content = GlobalVariable.propsDatabase[int.Parse(this.tasks.tasks[this.index].material)].name + "X" + this.tasks.tasks[this.index].materialCount;
            part.GetComponent<TextMesh>().text = content;
        }
    }


    public virtual void setRewardItem( Transform part )
    {
        string  content = null;

        // reward is an item number in propsDatabase, like material.
        if (this.tasks.tasks[this.index].rewardCount == 0)
            part.renderer.enabled = false;
        else
        {
            // Same shape as the demand line: reward "5" with rewardCount 1 shows
            // propsDatabase[5].name followed by "X1".
            content = GlobalVariable.propsDatabase[int.Parse(this.tasks.tasks[this.index].reward)].name + "X" + this.tasks.tasks[this.index].rewardCount;
            part.GetComponent<TextMesh>().text = content;
        }
    }


    /// <summary>
    /// True when the backpack holds at least materialCount of the task's material; a task that
    /// asks for no material can always be completed.
    /// </summary>
    public virtual bool taskVerification()
    {
        if (this.tasks.tasks[this.index].materialCount == 0)
            return true;

        // Example: with materialCount 2 and getPropsStock returning 1 for the parsed item number,
        // this is false and Confirm stays disabled.
        return GlobalVariable.player.getPropsStock(int.Parse(this.tasks.tasks[this.index].material)) >= this.tasks.tasks[this.index].materialCount;
    }


    public virtual void setTitle( Transform part )
    {
        string  content = null;

        content = this.tasks.tasks[this.index].name;
        content = StringProcess.composing( content, 26 );

        part.GetComponent<TextMesh>().text = content;
    }


    public virtual void setTrustor( Transform part )
    {
        string  content = null;

        content = "委託人  " + this.tasks.tasks[this.index].client;
        part.GetComponent<TextMesh>().text = content;
    }

    public virtual IEnumerator appear()
    {
        float       speed       = 2F;
        float       percent     = 0F;
        Vector3     startScale  = new Vector3( .01F, .01F, 1F );
        Vector3     endScale    = new Vector3( 1F  , 1F  , 1F );
        GameObject  tempObj     = null;
        Transform   blackCurtain= null;

        // The curtain is shared by name. An existing Task_BlackCurtain is reused; otherwise the
        // cover prefab is spawned and renamed, so exit and later pop-ups find it.
        tempObj = GameObject.Find( "Task_BlackCurtain" );
        if (tempObj != null)
            blackCurtain = tempObj.transform;
        else
        {
            blackCurtain = ((GameObject)Instantiate( (GameObject)Resources.Load("Prefab/Town/Board Background Cover", typeof(GameObject) ) )).transform;
            blackCurtain.name = "Task_BlackCurtain";
        }
        Color   tmpColor = blackCurtain.GetComponent<MeshRenderer>().material.color;
        // Alpha is forced to zero first, so a reused or new curtain fades in together with the
        // scale.
        tmpColor.a = 0F;
        blackCurtain.GetComponent<MeshRenderer>().material.color = tmpColor;

        while ( percent < 1F )
        {
            // percent grows by twice the frame time. On the last pass it can exceed 1, for example
            // 0.98 + 0.04, and is passed on unclamped.
            percent += Time.deltaTime * speed;
            this.transform.localScale = Move.universal( startScale, endScale, percent, Move.easeInOutCubic );
            Color   tmp = blackCurtain.GetComponent<MeshRenderer>().material.color;
            // The curtain alpha comes from Move.easeInOutCubic between 0 and 0.6 at the same
            // percent that drives the scale.
            tmp.a = Move.easeInOutCubic( 0, 0.6F, percent );
            blackCurtain.GetComponent<MeshRenderer>().material.color = tmp;

            yield return null;
        }
    }

    public virtual IEnumerator exit()
    {
        float       speed       = 2F;
        float       percent     = 0F;
        // Shrinking starts from the scale the pop-up has now, not from 1.
        Vector3     startScale  = this.transform.localScale;
        Vector3     endScale    = new Vector3( .01F, .01F, 1F );
        Transform   blackCurtain= null;

        // Precondition: a Task_BlackCurtain object exists, as appear leaves one in the scene.
        blackCurtain = GameObject.Find( "Task_BlackCurtain" ).transform;

        while (percent < 1F)
        {
            percent += Time.deltaTime * speed;
            this.transform.localScale = Move.universal( startScale, endScale, percent, Move.easeInOutCubic );
            Color   tmp = blackCurtain.GetComponent<MeshRenderer>().material.color;
            // The curtain fades from 0.6 back to 0 but stays in the scene, so the next appear
            // reuses it.
            tmp.a = Move.easeInOutCubic( 0.6F, 0F, percent );
            blackCurtain.GetComponent<MeshRenderer>().material.color = tmp;

            yield return null;
        }

        // The state returns to Board only after the animation, which is when Task_Generator
        // accepts clicks again.
        GlobalVariable.state = stateType.Board;
        Destroy( this.gameObject );
    }

    public virtual void  Main() { }
}
