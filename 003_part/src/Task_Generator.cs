/*
 * Downloads the task list through UpdateData, parses it into the public tasks array and lays out
 * one "Task Unit" prefab per task in a column under this object. That content is seen through a
 * dedicated camera confined to the preview area. Update turns a press and release on a unit into
 * opening a "Task Detail" pop-up: it stores the task's array position in currectTaskIndex, which
 * the pop-up reads. Clicks only count while GlobalVariable.state is Board. Unit names of the form
 * task_<id>_<index> carry the index to Task_Unit and back here on click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[RequireComponent(typeof(StringProcess))]
[RequireComponent(typeof(UpdateData))]
public class Task_Generator : MonoBehaviour
{
    private Camera                  usingCamera;
    private Vector2                 scaling         = new Vector2( 1F, 1F );
    /// <summary>
    /// Preview area offsets and size. Both the camera rectangle and the click test are derived from
    /// it in Start and setCamera.
    /// </summary>
    private Rect                    previewRect     = new Rect( -10, -12, 870, 455 );
    private Rect                    newPreview      = new Rect(  0,  0, 870, 455 );

    private UpdateData              data;
    private StringProcess           strProcess;

    private string                  taskMeta;
    public Task[]                   tasks;
    /// <summary>
    /// Units currently in the scene, in layout order. taskGenerate relies on list position matching
    /// the task's position.
    /// </summary>
    private List<Transform>         taskUnits       = new List<Transform>();

    /*  
     *  Hover管理區
     */
    private Vector3                 mousePos;
    private Vector3                 bufferMousePos;
    private bool                    clickCheck      = false;
    /// <summary>
    /// oneTime becomes false on a press and true again once the pointer has moved away; it gates
    /// the drag check in Update.
    /// </summary>
    private bool                    oneTime         = true;
    private bool flag;
    /// <summary>
    /// The transform the press ray hit, kept until release so callFunction knows which unit was
    /// chosen.
    /// </summary>
    public  Transform               bufferUnitSensing;
    public  bool                    showBeacon      = false;

    /*
     *  Data生成區
     */
    private string                  separator       = ",";
    private Vector3                 startPos        = new Vector3( 0F, 16.5F, -1F );
    /// <summary>
    /// Each unit sits 9 units below the previous one. With xCount 1, every task gets its own row.
    /// </summary>
    private Vector3                 interval        = new Vector3( 0F, -9F , 0F );
    private int                     xCount          = 1;
    private int                     yCount          = 0;

    /*
     *  其他
     */
    public int                      currectTaskIndex    = -1;
    private AudioSource             audioController;
    private AudioClip               soundEffect;

    // Use this for initialization
    public virtual IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();

        data        = this.gameObject.GetComponent<UpdateData>();
        strProcess  = this.gameObject.GetComponent<StringProcess>();

        // Runs until it first waits on the download. setCamera below then sets scaling before
        // taskCreate re-applies it, unless the download finishes without waiting.
        StartCoroutine( this.taskRefresh() );

        this.setCamera();
        // newPreview Setting
        newPreview = previewRect;
        // Example: previewRect (-10, -12, 870, 455) gives centre (470, 332), hence x 35 and y
        // 104.5 before scaling. y is measured from the top, to match the flipped mouse y in
        // Update.
        newPreview.center = new Vector2( 480 + previewRect.x , 320 - previewRect.y );
        newPreview = new Rect( newPreview.x * GlobalVariable.scale.x    ,
                               newPreview.y * GlobalVariable.scale.y    ,
                               newPreview.width * GlobalVariable.scale.x,
                               newPreview.height * GlobalVariable.scale.y    );

        this.findAudioSource();
        soundEffect = (AudioClip)Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip));

        // Update does nothing until here, so usingCamera and newPreview are set before the first
        // ray is cast.
        flag = true;
    }
    
    // Update is called once per frame
    public virtual void  Update()
    {
        if (flag == true)
        {
            /* hover感應區 */
            mousePos = Input.mousePosition;

            Ray         clickRay    = usingCamera.ScreenPointToRay( this.mousePos );
            RaycastHit  touchTest   = new RaycastHit();

            // A press counts only if the ray hits a collider, the left button went down this
            // frame, the board is active and the pointer, converted to top-down y, lies in
            // newPreview.
            if (  Physics.Raycast( clickRay, out touchTest ) &&
                  Input.GetMouseButtonDown( 0 )         &&
                  GlobalVariable.state == stateType.Board  &&
                  newPreview.Contains(new Vector2( mousePos.x, Screen.height - mousePos.y ) ) )
            {
                oneTime = false;

                bufferUnitSensing = touchTest.transform;
                clickCheck = true;
                bufferMousePos = mousePos;
    
                // The confirm sound plays on press, not on release.
                hover();
            }
    
            // Release opens the detail only if the press was not cancelled by movement.
            if (Input.GetMouseButtonUp( 0 ) && clickCheck == true)
            {
                buttonUP();
                callFunction();
            }
    
            // Moving more than 20 pixels from the press point cancels the click, so a drag
            // releases without opening anything.
            if ( (Vector3.Distance( this.bufferMousePos, this.mousePos ) > 20) && oneTime == false )
            {
                oneTime = true;
                clickCheck = false;
                buttonUPNothing();
            }
        }
    }


    public virtual void  hover()
    {
        this.playSoundEffect();
    }


    public virtual void  buttonUP()
    {
        clickCheck = false;
    }


    public virtual void  callFunction()
    {
        GameObject  viewObj = null;

        // Hits on the slider only scroll and never open a task.
        if (this.bufferUnitSensing.name == "Slider") return;

        // Leaving Board here stops further presses until Task_Detail.exit restores it.
        GlobalVariable.state = stateType.TaskDetail;

        // The collider's parent is the unit named task_<id>_<index>, so "task_17_3" yields 3. An
        // id containing "_" would shift the fields.
        currectTaskIndex = UnityScript.Lang.UnityBuiltins.parseInt( this.bufferUnitSensing.parent.name.Split(new char[1] { '_' }) [2] );
        viewObj = (GameObject)Instantiate( (GameObject)Resources.Load( "Prefab/Town/Task Detail", typeof( GameObject ) ) );
        viewObj.name = "Task Detail";
    }


    public virtual void  buttonUPNothing()
    {

    }


    public virtual void  setCamera()
    {
        // The camera is found by name or spawned once and renamed, so repeated setups reuse one
        // camera.
        if (GameObject.Find("Unit Camera"))
            usingCamera = GameObject.Find("Unit Camera").camera;
        else
        {
            usingCamera = ((GameObject)Instantiate( (GameObject)Resources.Load( "Prefab/Unit Camera", typeof( GameObject ) ) )).camera;
            usingCamera.name = "Unit Camera";
        }

        Rect    tempPreview = previewRect;
        // Unlike newPreview, y uses 320 + y (308 here), because pixelRect counts from the bottom
        // of the screen.
        tempPreview.center = new Vector2( 480 + previewRect.x , 320 + previewRect.y );

        // 螢幕大小 / resolution 
        usingCamera.pixelRect = new Rect( tempPreview.x * GlobalVariable.scale.x, 
                                          tempPreview.y * GlobalVariable.scale.y, 
                                          tempPreview.width * GlobalVariable.scale.x, 
                                          tempPreview.height * GlobalVariable.scale.y );

        // aspect Resolution / resolution
        scaling = new Vector2( 1 / usingCamera.rect.width  , 1 / usingCamera.rect.height  );

        usingCamera.transform.parent = this.transform;
        // Scaling is 1 over the camera's viewport fraction. If the camera covers half the screen
        // width, rect.width is 0.5 and this object is stretched 2 times on x.
        this.transform.localScale    = new Vector3( scaling.x, scaling.y, 1F);

        // The camera sits 10 units behind this object in local space and moves with it.
        usingCamera.transform.localPosition = new Vector3( 0F, 0F, -10F );
    }

    public virtual void  setSliderBound(  int count )
    {
        Slider      slider          = null;
        float       yBound          = 0F;

        slider = GameObject.Find( "Slider" ).GetComponent<Slider>( );

        // Example: 8 tasks with xCount 1 give yCount 8, so yBound = -72 + 40.5 = -31.5.
        yCount = Mathf.CeilToInt( count / (xCount * 1.0F) );
        yBound = interval.y * yCount + 45.5F - 5;
        // Short lists clamp to 0: 5 tasks give -4.5, which is not below -5.
        yBound = (yBound >= -5) ? 0 : yBound;

        slider.setBound( 0f, yBound, 0, 0 );
    }


    public virtual IEnumerator taskRefresh()
    {
        // Old units go before the download. Destroy takes effect at frame end.
        this.deleteTask();
        yield return StartCoroutine( this.getTask() );

        // The scale is reset to 1 while units are parented, because reparenting keeps world scale;
        // units keep their prefab scale and are stretched with the parent afterwards.
        this.transform.localScale = new Vector3( 1F, 1F, 1F);
        this.taskCreate( );
        this.transform.localScale = new Vector3( scaling.x, scaling.y, 1F);
    }


    public virtual IEnumerator getTask()
    {
        
        yield return StartCoroutine( data.getTask() );
        // The reply must have the form header=rows, or taskMetaAccess fails indexing
        // firstParser[1].
        taskMeta = data.serverMessage;

        taskMetaAccess( taskMeta );
    }


    public virtual void  deleteTask()
    {
        foreach (Transform tempTask in taskUnits)
        {
            Destroy( tempTask.gameObject );
        }
        taskUnits.Clear();
    }


    public virtual void  taskCreate()
    {
        int count = 0;

        // The list was already cleared by deleteTask, so this only sets capacity; it starts empty
        // either way.
        if (tasks.Length > 0)
            taskUnits = new List<Transform>( tasks.Length );

        foreach (Task task in tasks)
        {
            taskGenerate( task, count );
            count++;
        }

        this.setSliderBound( count );
    }


    public virtual void  taskMetaAccess( string meta )
    {
        string[]    firstParser     = null;
        string[]    titleParser     = null;
        string[]    contentParser   = null;
        string[]    taskParser      = null;

        // Format example: "id,name=5,Herbs;6,Ore". Column names come before "=", rows are
        // separated by ";" and fields by ",", so field values cannot contain these characters.
        firstParser     = meta.Split(new string[1] {"="}, System.StringSplitOptions.None);
        titleParser     = firstParser[0].Split(new string[1] {","}, System.StringSplitOptions.RemoveEmptyEntries);
        contentParser   = firstParser[1].Split(new string[1] {";"}, System.StringSplitOptions.RemoveEmptyEntries);

        // Sized for every row, even though a bad row below stops parsing.
        tasks = new Task[ contentParser.Length ];

        for (int loop1 = 0; loop1 < contentParser.Length; ++loop1)
        {
            taskParser = contentParser[loop1].Split(new string[1] {","}, System.StringSplitOptions.None);

            if (taskParser.Length != titleParser.Length)
            {
                Debug.Log("資料長度與欄位長度不符");
                // A row whose field count differs from the header ends parsing. That entry and
                // every later one stay null.
                break;
            }

            tasks[loop1] = new Task();

            // index is the row's position, used in the unit name and matching the array slot.
            tasks[loop1].index = loop1;

            for (int loop2 = 0; loop2 < taskParser.Length; ++loop2)
            {
                switch (titleParser[loop2])
                {
                    case "id":
                        tasks[loop1].databaseIdentifier = taskParser[ loop2 ];
                        break;
                    case "client":
                        tasks[loop1].client = taskParser[ loop2 ];
                        break;
                    case "name":
                        tasks[loop1].name = taskParser[ loop2 ];
                        break;
                    case "description":
                        tasks[loop1].description = taskParser[ loop2 ];
                        break;
                    case "condition":
                        tasks[loop1].condition = taskParser[ loop2 ];
                        break;
                    case "type":
                        tasks[loop1].type = taskParser[ loop2 ];
                        break;
                    case "repeat":
                        tasks[loop1].repeat = taskParser[ loop2 ];
                        break;
                    case "material":
                        tasks[loop1].material = taskParser[ loop2 ];
                        break;
                    case "m_num":
                        // Counts and experience are parsed with int.Parse, while material and
                        // award stay strings and are parsed only when displayed.
                        tasks[loop1].materialCount = int.Parse(taskParser[ loop2 ]);
                        break;
                    case "award":
                        tasks[loop1].reward = taskParser[ loop2 ];
                        break;
                    case "a_num":
                        tasks[loop1].rewardCount = int.Parse(taskParser[ loop2 ]);
                        break;
                    case "exp":
                        tasks[loop1].rewardExp = int.Parse(taskParser[loop2]);
                        break;
                    default:
                        // Unknown columns are logged and skipped, leaving the row's other fields
                        // set.
                        Debug.Log("the title " + titleParser[ loop2 ] + " no set");
                        break;
                }
            }
        }
    }


    public virtual void  taskGenerate( Task task, int index )
    {
        taskUnits.Add( ((GameObject)Instantiate( (GameObject)Resources.Load( "Prefab/Town/Task Unit", typeof(GameObject) ) )).transform );
        // Example: id "17" in row 3 is named "task_17_3", which Task_Unit.setInfo and callFunction
        // split on "_".
        taskUnits[index].name = "task_" + task.databaseIdentifier + "_" + task.index;
        this.setPos( taskUnits[ index ] , index );
    }


    public virtual void  setPos( Transform obj, int order )
    {
        obj.transform.parent = this.transform;
        // With xCount 1, order % xCount is 0 and order / xCount is order, so order 3 lands at y =
        // 16.5 - 27 = -10.5.
        obj.transform.localPosition = startPos + Vector3.Scale( interval , new Vector3( order % xCount , order / xCount , 0F ) );
    }


    public virtual void  findAudioSource()
    {
        AudioListener   audioListener   = null;

        // Sound plays through an AudioSource on the listener's object. If that object has none,
        // playSoundEffect stays silent.
        audioListener = (AudioListener) FindObjectOfType(typeof(AudioListener));
        audioController = audioListener.gameObject.GetComponent<AudioSource>();
    }


    public virtual void  playSoundEffect()
    {
        if (!audioController) return;
        audioController.clip = soundEffect;
        audioController.Play();
    }

    public virtual void  Main( )
    {
        
    }
}
