using UnityEngine;
using System.Collections;
//The following line make this script can only attach on game object that contain below components
[RequireComponent (typeof (MeshCollider))]
[RequireComponent (typeof (MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(Button))]
public class Task_Button : MonoBehaviour
{
    #region Variable Definition
	public TaskButtonType type = TaskButtonType.none;
	
	private Button button;
	private UpdateData update;
	
	private stateType bufferState;
    #endregion
	
	public IEnumerator Start()
	{
		// Waiting one frame gives the Button component time to initialise before its fields are
		// overwritten here.
		yield return new WaitForEndOfFrame();
		this.button = this.GetComponent<Button>();
		//Initial
		this.button.condition = stateType.Task;
		this.button.usingCamera = Camera.main;
		this.button.soundEffect = (AudioClip)Resources.Load ("Audio/SoundEffect/Button_Confirm", typeof(AudioClip));
		//Assign function according to type
		if(type == TaskButtonType.none){
		}else if(type == TaskButtonType.backTown){
			this.button.condition = stateType.Task;
			this.button.callFunction = this.backTown;
		}else if(type == TaskButtonType.confirm){
			// Only the confirm button looks up UpdateData, so confirm must not be wired to another
			// type.
			this.update = (UpdateData)FindObjectOfType(typeof(UpdateData));
			this.button.usingCamera = GameObject.Find("Board Camera").GetComponent<Camera>();
			this.button.condition = stateType.TaskDetail;
			this.button.callFunction = this.confirm;
		}else if(type == TaskButtonType.backTask){
			this.button.usingCamera = GameObject.Find("Board Camera").GetComponent<Camera>();
			this.button.condition = stateType.TaskDetail;
			this.button.callFunction = this.backTask;
		}else
			Debug.Log("no this type : " + this.type);
	}
	
	
	
	public IEnumerator backTown ()
	{
		AudioSource music = GameObject.Find ("Task").GetComponent<AudioSource>();
		// After pressed, can't press again.
		this.button.canPress = false;
		// Remove Task UI
		CallUI.instance.removeTaskUI();
		// Remove Confirm Quest Dialog
		Destroy(GameObject.Find("TownDialog_BlackCurtain"));
		// Save the music time
		PlayerPrefs.SetFloat(GlobalVariable.musicTimeKey,music.time);
		
		GlobalVariable.state = stateType.Town;
		CallUI.instance.townUI();			
		yield return StartCoroutine(CallUI.instance.mainUI(GlobalVariable.state));
	}
	
	public IEnumerator confirm ()
	{
		bool upgradeFlag = true;
		bool levelUpFlag = false;
		// The state changes before the database calls, and that same state is passed to
		// refreshPlayerData.
		GlobalVariable.state = stateType.LoadScene;
		// Press once check :)
		this.button.canPress = false;
		//Display the little nowLoading
		GameObject nowLoading = null;
		//Check wheter there is nowLoading or not
		nowLoading = GameObject.Find ("Little NowLoading");
		// An existing loading indicator is reused so repeated confirms never stack two of them.
		if (!nowLoading) {
			nowLoading = (GameObject)Instantiate((GameObject)Resources.Load("Prefab/Common/Little NowLoading",typeof(GameObject)));
		}
        nowLoading.name = "Little NowLoading";



		//Get this task
		Task_Generator tasks = null;
		tasks = (Task_Generator)FindObjectOfType (typeof(Task_Generator));
		
		
		//Calculate the player exp
		if ( GlobalVariable.player.getExp() + tasks.tasks [tasks.currectTaskIndex].rewardExp >= GlobalVariable.player.getNextLevelExp()) {
			levelUpFlag = true;	
		}
		//Database upgrade
		
		yield return StartCoroutine(this.update.completeTask(tasks.tasks[tasks.currectTaskIndex].databaseIdentifier));
		//After database update , time to refresh the player data
		yield return StartCoroutine(this.update.refreshPlayerData (GlobalVariable.state));
		yield return StartCoroutine(tasks.taskRefresh());
		Destroy (nowLoading);
		// LevelUP runs only after the detail view has closed and the task list has been refreshed.
		yield return StartCoroutine(backTask());
		//Check if player can level up
        if (levelUpFlag == upgradeFlag) 
        {
            GlobalVariable.player.LevelUP();
        }

	}
	
	public IEnumerator backTask()
	{
		//Get Task Detail
		Task_Detail taskD = null;
		taskD = (Task_Detail) FindObjectOfType (typeof(Task_Detail));
		
		yield return StartCoroutine(taskD.exit());
	}
	
}
