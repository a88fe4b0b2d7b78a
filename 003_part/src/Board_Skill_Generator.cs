/*
 * Shows a vertical list of the selected fairy's unlocked skills and lets the player pick one to
 * equip. Start reads the fairy index from the Unit_Generator on "Grid Window" and builds one
 * "Board Skill_i" unit per unlocked skill. Only after that does it set flag, so Update begins
 * polling the mouse through "Board Camera". A press on a skill unit followed by a release equips
 * that skill and asks the grid to refresh, while a press on any other object or on empty space
 * closes the board; either way the global state returns to boardSkill and this object destroys
 * itself.
 */
using UnityEngine;

[System.Serializable]
public class Board_Skill_Generator : MonoBehaviour
{
	// Local variable
	public Unit_Generator info;
	
	public int unitIndex;
	 
	public Transform[] units;
	
	private Camera usingCamera;
	
	/// <summary>
	/// flag keeps Update idle until Start has finished; oneTime and clickCheck track whether a
	/// press is still pending, and both are reset once the pointer drags away.
	/// </summary>
	private bool flag, oneTime = true, clickCheck;
	
	private Transform bufferUnitSensing;
	
	private Vector3 mousePos, bufferMousePos;
	
	private AudioSource audioController;
	
	private AudioClip soundEffect;
	
	// Use for initialization
	public virtual void Start()
	{
		info = GameObject.Find("Grid Window").GetComponent<Unit_Generator>();
		unitIndex = info.currectIndex;
		
		createSkillBoard();
		setCamera();
		flag = true;
		
		findAudioSource();
		soundEffect = Resources.Load("Audio/SoundEffect/Button_Confirm", typeof(AudioClip)) as AudioClip;
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		if(flag == true)
		{
			mousePos = Input.mousePosition;
			Ray ray = usingCamera.ScreenPointToRay(mousePos);
			RaycastHit hit = new RaycastHit();
			// A press only counts while the global state is boardView; the hit is a child
			// collider, so its parent carries the "Board Skill_" name.
			if (Physics.Raycast(ray, out hit) && Input.GetMouseButtonDown(0) && GlobalVariable.state == stateType.boardView)
			{
				if(hit.transform.parent.name.Contains("Board Skill_"))
				{
					oneTime = false;
					bufferUnitSensing = hit.transform;
					clickCheck = true;
					bufferMousePos = mousePos;
					hover();
				}
				else
					closeBoard();
			}
			else if(!Physics.Raycast(ray, out hit) && Input.GetMouseButtonDown(0))
				closeBoard();
			if(Input.GetMouseButtonUp(0) && clickCheck == true)
			{
				buttonUP();
				callFunction();
			}
			// Moving more than 20 pixels from the press point cancels the pending press, so the
			// later release does not equip anything.
			if(Vector3.Distance(bufferMousePos, mousePos) > 20 && !oneTime)
			{
				oneTime = true;
				clickCheck = false;
				buttonUPNothing();
			}
		}
	}
	
	// Create unit in the board
	public virtual void createSkillBoard()
	{	
		if(unitIndex == -1)
			return;
			
		// One slot per skill; slots whose unlock level is above the fairy's current level are
		// skipped and stay null.
		units = new Transform[GlobalVariable.player.fairies[unitIndex].skillIndex.Length];
		
		for(int i = 0; i < units.Length; i++)
		{	
			if(GlobalVariable.player.fairies[unitIndex].getLevel() < GlobalVariable.player.fairies[unitIndex].skillOpenLv[i])
			{
				continue;
			}
			units[i] = (Instantiate(Resources.Load("Prefab/Common/Board Skill Unit", typeof(GameObject))) as GameObject).transform;
			units[i].name = "Board Skill_" + i;
			units[i].parent = transform;
			Vector3 position = units[i].localPosition;
			// Each unit sits 12 units above slot 0 per index, so slot 2 is placed 24 higher than
			// slot 0.
			position.y = units[0].localPosition.y + i * 12;
			units[i].localPosition = position;
			position = units[i].localPosition;
			position.z = 0;
			units[i].localPosition = position;
		}
	}
	
	
	// Set the value of the usingCamera to main camera
	public virtual void setCamera()
	{
		usingCamera = GameObject.Find("Board Camera").camera;
	}
    
	// Function of hover
	public virtual void hover()
	{
		playSoundEffect();
	}
	
	// Function of button up
	public virtual void buttonUP()
	{
	}
	
	// Function of button up on nothing
	public virtual void buttonUPNothing()
	{
	}
	
	// Function of buutton using
	public virtual void callFunction()
	{
		int value;
		Unit_Generator obj;
		// Character 12 is the first one after the 12-character prefix "Board Skill_", so a unit
		// named "Board Skill_3" reads 3 and selects skillIndex[3].
		value = GlobalVariable.player.fairies[unitIndex].skillIndex[(int)char.GetNumericValue(bufferUnitSensing.parent.name[12])];
		GlobalVariable.player.fairies[unitIndex].eqSkillIndex = value;
		
		GlobalVariable.state = stateType.boardSkill;
		obj = GameObject.Find("Grid Window").GetComponent<Unit_Generator>();
		// refresh tells the grid window to redraw with the newly equipped skill.
		obj.refresh = true;
		
		Destroy(gameObject);
	}
	
	// closeBoard
	public virtual void closeBoard()
	{
		soundEffect = Resources.Load("Audio/SoundEffect/Button_Cancel", typeof(AudioClip)) as AudioClip;
		playSoundEffect();
		
		GlobalVariable.state = stateType.boardSkill;
		Destroy(gameObject);
	}
	
	// Touch for sound control
	public virtual void findAudioSource()
	{
		AudioListener listener;
		listener = FindObjectOfType(typeof(AudioListener)) as AudioListener;
		// Sounds play through the AudioSource on the AudioListener's object; playSoundEffect does
		// nothing when there is none.
		audioController = listener.gameObject.GetComponent<AudioSource>();
	}
	
	public virtual void playSoundEffect()
	{
		if(!audioController)
			return;
		audioController.clip = soundEffect;
		audioController.Play();
	}
}
