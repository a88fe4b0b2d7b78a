/*
 * Turns the attached Button into one control of the mailbox screen, chosen by the type field.
 * Start waits until the end of the first frame, then sets the Button's camera, sound, the state it
 * responds in (its condition) and the callback for that role. The callbacks move the shared
 * GlobalVariable.state between mailBox, detail, filter, selected, showMessage and town, and hand
 * the mail work to the Mail_Generator found by the name "MailBox Generator". Selection mode reuses
 * the buttons named "Select" and "BackTown": reset gives them new roles by rerunning Start, their
 * textures are swapped, and canPress keeps them locked until the mailbox refresh completes.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(Button))]
[RequireComponent(typeof(MeshCollider))]
[System.Serializable]

public class Mail_Button : MonoBehaviour
{
    /// <summary>
    /// Picks the branch Start takes; a later change only has an effect when it goes through reset,
    /// which reruns Start.
    /// </summary>
    public MailButtonType type;
    /// <summary>
    /// Assigned only in Start after its first yield, so it is null until the end of the first
    /// frame.
    /// </summary>
    Button button;

    UpdateData update;
    /// <summary>
    /// Single slot filled by callWarmingWindow and read back by recoveryState; a second warning
    /// before recovery overwrites the saved state.
    /// </summary>
    stateType bufferState;
    public IEnumerator Start(){
        yield return new WaitForEndOfFrame();
        button = GetComponent<Button>();
        // The default condition for every type; the none case and unknown types keep it.
        button.condition = stateType.mailBox;
        button.usingCamera = Camera.main;
        button.soundEffect = (AudioClip)Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip));

        switch (type) {
            // Assigns no callback, so after a reset the previous callFunction stays bound.
            case MailButtonType.none:

            break;
            //看郵件時用的功能//
            case MailButtonType.mailGet:
                button.condition = stateType.detail;
                // callFunction takes methods returning IEnumerator: void methods are wrapped in
                // lambdas that return null, while coroutine methods such as closeMailBoxDetail are
                // assigned directly.
                button.callFunction = () => { mailBoxGet(); return null; };
            break;
            case MailButtonType.mailDelete:
                button.condition = stateType.detail;
                button.callFunction = () => { mailBoxDelete(); return null; };
            break;
            case MailButtonType.detailOpen:
                button.condition = stateType.mailBox;
                button.callFunction = () => { construction(); return null; };
            break;
            case MailButtonType.detailClose:
                button.condition = stateType.detail;
                button.callFunction = closeMailBoxDetail;
            break;

            //使用查詢功能時用的功能//
            case MailButtonType.filterOpen:
                button.condition = stateType.mailBox;
                button.callFunction = () => { openMailFilter(); return null; };
            break;
            case MailButtonType.filterCheck:
                button.condition = stateType.filter;
                button.callFunction = checkMailFilter;
            break;
            //使用選取時用的功能//
            case MailButtonType.SelectedOpen:
                button.condition = stateType.mailBox;
                button.callFunction = openSelectionState;
                //open selecion state
            break;
            case MailButtonType.SelectedClose:
                button.condition = stateType.selected;
                button.callFunction = closeSelectionState;
                //close selection state
            break;
            case MailButtonType.SelectedDelete:
                button.condition = stateType.selected;
                button.callFunction = deleteSelectedMail;
            break;

            //back to town//
            case MailButtonType.warming:
                button.condition = stateType.detail;
                button.callFunction = () => { callWarmingWindow(); return null; };
            break;
            case MailButtonType.backTown:
                button.condition = stateType.mailBox;
                button.callFunction = mailBoxBackTown;              
            break;
            // An unknown type is only logged, and the button keeps the mailBox condition.
            default:
                Debug.Log("no this type : " + type);
            break;
        }
    }
    public void Update(){

    }   


    /// <summary>
    /// Bound to detailOpen; it only writes a log message.
    /// </summary>
    public void construction(){
        Debug.Log("施工中");
    }


    //////////取出禮物與刪除。////////////////////

    //關閉郵件選取
    public IEnumerator closeMailBoxDetail(){

        Mail_Generator mailBox = null;

        // State goes back to mailBox before the refresh, and the detail window (this button's
        // root) is destroyed only after mailBoxRefresh completes.
        GlobalVariable.state = stateType.mailBox;
        mailBox = GameObject.Find("MailBox Generator").GetComponent<Mail_Generator>();

        yield return StartCoroutine( mailBox.mailBoxRefresh() );
        Destroy(transform.root.gameObject);
    }

    //領取郵件
    public void mailBoxGet(){
        Mail_Generator mailBox = null;
        // Blocks repeated presses; this method never sets it back to true.
        button.canPress = false;

        GlobalVariable.state = stateType.mailBox;
        mailBox = GameObject.Find("MailBox Generator").GetComponent<Mail_Generator>();
        // Started on this component, so the coroutine stops if this object is destroyed or
        // disabled before getMailGift finishes.
        StartCoroutine( mailBox.getMailGift(transform) );
    }
    //刪除郵件
    public void mailBoxDelete(){
        Mail_Generator mailBox = null;

        GlobalVariable.state = stateType.mailBox;
        mailBox = GameObject.Find("MailBox Generator").GetComponent<Mail_Generator>();
        // Like mailBoxGet but without locking the button, so a second press can start a second
        // deleteMail.
        StartCoroutine( mailBox.deleteMail(transform) );
    }
    //回城
    public IEnumerator mailBoxBackTown(){

        Mail_Generator mailBox = null;
        // Locks the button, waits for the generator's reload, saves the music position, then swaps
        // the mail UI for the town UI.
        button.canPress = false;

        mailBox = GameObject.Find("MailBox Generator").GetComponent<Mail_Generator>();

        yield return StartCoroutine(mailBox.reload());

        // Uses whichever AudioSource FindObjectOfType returns; its playback time is stored under
        // musicTimeKey.
        AudioSource music = ((AudioSource)FindObjectOfType(typeof(AudioSource))).GetComponent<AudioSource>();

        PlayerPrefs.SetFloat(GlobalVariable.musicTimeKey , music.time);

        CallUI.instance.removeMailUI();
        CallUI.instance.townUI();

        // Set before mainUI is started so the call receives the town state.
        GlobalVariable.state = stateType.town;
        StartCoroutine(CallUI.instance.mainUI(GlobalVariable.state));
    }

    /////////使用篩選功能。///////////////////////
    public void openMailFilter(){


        Mail_Generator mailBox = null;
        GameObject mailFilter = null;



        mailBox = GameObject.Find("MailBox Generator").GetComponent<Mail_Generator>();

        // Creates the filter window only when no object named "Mail Filter" exists, so repeated
        // presses reuse one window; a new window starts from the generator's current filterType.
        if (!GameObject.Find("Mail Filter")) {

            mailFilter = (GameObject)Instantiate((GameObject)Resources.Load("Prefab/Town/Mail Filter", typeof(GameObject)));
            mailFilter.name = "Mail Filter";

            mailFilter.GetComponent<Mail_Filter>().filterType = mailBox.filterType;
        }


        GlobalVariable.state = stateType.filter;
        // Hides this button's renderer; checkMailFilter later shows the renderer of the object
        // named "Filter".
        renderer.enabled = false;

    }

    public IEnumerator checkMailFilter(){

        Mail_Generator mailbox = null;

        Transform filter = null;
        mailbox = GameObject.Find("MailBox Generator").GetComponent<Mail_Generator>();
        // The filter window is this button's parent; its filterType is copied to the generator
        // before the refresh, and the window is destroyed after it.
        filter = transform.parent;
        mailbox.filterType = filter.GetComponent<Mail_Filter>().filterType;
        yield return StartCoroutine( mailbox.mailBoxRefresh() );

        GlobalVariable.state = stateType.mailBox;
        GameObject.Find("Filter").renderer.enabled = true;
        Destroy(filter.gameObject);
    }
    /////////////////選取與刪除郵件。///////////////////////

    public IEnumerator openSelectionState(){

        Mail_Generator mailbox = null;
        GameObject selectButton = null;
        GameObject backButton = null;

        // Order: lock this button, enter the selected state, switch the generator into selection
        // mode with an empty selection, rebind both buttons, then refresh.
        button.canPress = false;
        GlobalVariable.state = stateType.selected;
        mailbox = GameObject.Find("MailBox Generator").GetComponent<Mail_Generator>();
        selectButton = GameObject.Find("Select");
        backButton = GameObject.Find("BackTown");

        mailbox.selectionState = true;
        mailbox.selectedObject.Clear();

        // reset reruns Start, which waits until the end of the frame, so Select keeps its old
        // callback and condition until then.
        selectButton.GetComponent<Mail_Button>().reset(MailButtonType.SelectedDelete);
        selectButton.GetComponent<Button>().button_up = (Texture)Resources.Load("Texture/UI/Mail Box/Button/mail_delete", typeof(Texture));
        selectButton.GetComponent<Button>().button_hover = (Texture)Resources.Load("Texture/UI/Mail Box/Button/mail_delete_hover", typeof(Texture));
        // Shows the new up texture at once rather than waiting for the next hover change.
        selectButton.renderer.material.mainTexture = selectButton.GetComponent<Button>().button_up;
        // Both buttons stay locked until the refresh below has run with selectionState set to
        // true.
        selectButton.GetComponent<Button>().canPress = false;

        backButton.GetComponent<Mail_Button>().reset(MailButtonType.SelectedClose);
        backButton.GetComponent<Button>().button_up = (Texture)Resources.Load("Texture/UI/Mail Box/Button/mail_cancel", typeof(Texture));
        backButton.GetComponent<Button>().button_hover = (Texture)Resources.Load("Texture/UI/Mail Box/Button/mail_cancel_hover", typeof(Texture));
        backButton.renderer.material.mainTexture = backButton.GetComponent<Button>().button_up;
        backButton.GetComponent<Button>().canPress = false;

        yield return StartCoroutine(mailbox.mailBoxRefresh());
        selectButton.GetComponent<Button>().canPress = true;
        backButton.GetComponent<Button>().canPress = true;
    }

    /// <summary>
    /// Mirrors openSelectionState: Select goes back to SelectedOpen and BackTown to backTown with
    /// the common cancel textures, and both stay locked until the refresh ends.
    /// </summary>
    public IEnumerator closeSelectionState(){

        Mail_Generator mailbox = null;
        GameObject selectButton = null;
        GameObject backButton = null;

        button.canPress = false;
        GlobalVariable.state = stateType.mailBox;
        mailbox = GameObject.Find("MailBox Generator").GetComponent<Mail_Generator>();
        selectButton = GameObject.Find("Select");
        backButton = GameObject.Find("BackTown");

        // Cleared before the refresh, so the list is rebuilt without selection mode.
        mailbox.selectionState = false;

        selectButton.GetComponent<Mail_Button>().reset(MailButtonType.SelectedOpen);
        selectButton.GetComponent<Button>().button_up = (Texture)Resources.Load("Texture/UI/Mail Box/Button/mail_select", typeof(Texture));
        selectButton.GetComponent<Button>().button_hover = (Texture)Resources.Load("Texture/UI/Mail Box/Button/mail_select_hover", typeof(Texture));
        selectButton.renderer.material.mainTexture = selectButton.GetComponent<Button>().button_up;
        selectButton.GetComponent<Button>().canPress = false;

        backButton.GetComponent<Mail_Button>().reset(MailButtonType.backTown);
        backButton.GetComponent<Button>().button_up = (Texture)Resources.Load("Texture/UI/Common/Button/cancel", typeof(Texture));
        backButton.GetComponent<Button>().button_hover = (Texture)Resources.Load("Texture/UI/Common/Button/cancel_hover", typeof(Texture));
        backButton.renderer.material.mainTexture = backButton.GetComponent<Button>().button_up;
        backButton.GetComponent<Button>().canPress = false;

        yield return StartCoroutine(mailbox.mailBoxRefresh());
        selectButton.GetComponent<Button>().canPress = true;
        backButton.GetComponent<Button>().canPress = true;
    }

    public IEnumerator deleteSelectedMail(){

        Mail_Generator mailbox = null;
        GameObject selectButton = null;
        GameObject backButton = null;

        // showMessage holds during the deletion; the state returns to mailBox only after the
        // buttons are restored.
        GlobalVariable.state = stateType.showMessage;
        mailbox = GameObject.Find("MailBox Generator").GetComponent<Mail_Generator>();
        selectButton = GameObject.Find("Select");
        backButton = GameObject.Find("BackTown");

        // Selection mode ends before deleteSelectedMails runs; selectedObject is not cleared here
        // but at the next openSelectionState.
        mailbox.selectionState = false;

        yield return StartCoroutine(mailbox.deleteSelectedMails());


        // The same restoration as closeSelectionState, but no refresh follows, so both buttons are
        // re-enabled at once.
        selectButton.GetComponent<Mail_Button>().reset(MailButtonType.SelectedOpen);
        selectButton.GetComponent<Button>().button_up = (Texture)Resources.Load("Texture/UI/Mail Box/Button/mail_select", typeof(Texture));
        selectButton.GetComponent<Button>().button_hover = (Texture)Resources.Load("Texture/UI/Mail Box/Button/mail_select_hover", typeof(Texture));
        selectButton.renderer.material.mainTexture = selectButton.GetComponent<Button>().button_up;
        selectButton.GetComponent<Button>().canPress = true;

        backButton.GetComponent<Mail_Button>().reset(MailButtonType.backTown);
        backButton.GetComponent<Button>().button_up = (Texture)Resources.Load("Texture/UI/Common/Button/cancel", typeof(Texture));
        backButton.GetComponent<Button>().button_hover = (Texture)Resources.Load("Texture/UI/Common/Button/cancel_hover", typeof(Texture));
        backButton.renderer.material.mainTexture = backButton.GetComponent<Button>().button_up;
        backButton.GetComponent<Button>().canPress = true;

        GlobalVariable.state = stateType.mailBox;
    }



    //呼叫容量不足警告視窗//////////////////////////
    public void callWarmingWindow(){
        GameObject error = null;

        // Saves the current state so that recoveryState can restore it when the message is
        // dismissed.
        bufferState = GlobalVariable.state;
        GlobalVariable.state = stateType.showMessage;

        // Reuses an existing ErrorMessage object instead of stacking a second one; otherwise it
        // instantiates the prefab.
        if (GameObject.Find("ErrorMessage"))
            error = GameObject.Find("ErrorMessage");
        else
            error = (GameObject)Instantiate( (GameObject)Resources.Load("Prefab/Common/ErrorMessage", typeof(GameObject)));
        error.GetComponent<errorMessage>().message = "您的精靈庫空間不足，請至交易選單\n出售過多的精靈或是擴充精靈庫空間";

        // The error window calls this when done, returning to the state saved in bufferState.
        error.GetComponent<errorMessage>().doSomething = recoveryState;

    }

    public void recoveryState(){
        // Restores whatever callWarmingWindow last saved; before any warning this is the enum's
        // default value.
        GlobalVariable.state = bufferState;
    }

    /// <summary>
    /// Switches the role at runtime: the new type takes effect one frame later, when the restarted
    /// Start reaches its switch, and the sound clip and camera are set again.
    /// </summary>
    public void reset(MailButtonType buttonType){
        type = buttonType;
        StartCoroutine(Start());
    }

	public void Main (){}
}
