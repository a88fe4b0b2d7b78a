/*
 * A component that turns a town dialog button into a screen transition. After one frame it
 * configures its sibling Button: condition, main camera, a full-screen hit area and a sound. It
 * then assigns a callback chosen by the serialized type field. Most callbacks set
 * GlobalVariable.state, slide out the current TownDialog through dialogPullout and instantiate the
 * next screen from Resources. The returning ones rebuild the town UI through CallUI and re-enable
 * TownButtonControl through the control reference that Start stores. Void handlers are wrapped in
 * lambdas returning null, so every callback fits the same IEnumerator-returning signature.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof(MeshRenderer))]
[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(Button))]
[System.Serializable]
			
public class Town_Dialog_Button : MonoBehaviour
{
		/// <summary>
		/// Set in the inspector; Start reads it once, so changing it later does not change the
		/// assigned callback.
		/// </summary>
		public TownDialogButtonType type;
		private Button button;
		/// <summary>
		/// Filled only for the bazaarBuy and turnEggs types, by reusing or adding an UpdateData on
		/// this object.
		/// </summary>
		private UpdateData update;
		/// <summary>
		/// Assigned only for bazaarBuy, and latestInfo dereferences it, so latestInfo works only on
		/// a bazaarBuy button.
		/// </summary>
		private Initialization getLatest;
		/// <summary>
		/// Found in Start. back, callCashBack, callBooksBack, callDiglogBackground and
		/// closeGameSetting all call it, so they need Start to have run first.
		/// </summary>
		private TownButtonControl control;

		public virtual IEnumerator  Start ()
		{
				// Scene lookups are deferred to the end of the first frame.
				yield return new WaitForEndOfFrame();

				//get parent
				this.control = GameObject.Find ("Town").GetComponent<TownButtonControl> ();

				//get button and set
				this.button = this.GetComponent<Button> ();
				// Default condition for every type. Only closeSystemOption, cancel and
				// closeGameSetting replace it with systemOption.
				this.button.condition = stateType.systemoption_close;

				// Polls once per frame until an object named "Main Camera" exists, because the
				// next line dereferences its camera.
				while (!GameObject.Find ("Main Camera")) {
						yield return null;
				}

				this.button.usingCamera = GameObject.Find ("Main Camera").camera;
				// Covers the whole screen in pixels; on a 1280x720 screen this is Rect(0, 0, 1280,
				// 720).
				this.button.setArea (new Rect (0, 0, Screen.width, Screen.height));

				//set Sound
				this.button.soundEffect = (AudioClip)(Resources.Load ("Audio/SoundEffect/Button_Confirm", typeof(AudioClip)));

				//goto type
				TownDialogButtonType tmpType = this.type;

				if (tmpType == TownDialogButtonType.bazaarBuy) {

						// openBazaarBuy already returns IEnumerator, so it is assigned directly
						// with no wrapping lambda.
						this.button.callFunction = openBazaarBuy;

						// Reuses an existing component when present, so a second UpdateData or
						// Initialization is never added to this object.
						if (!this.gameObject.GetComponent<UpdateData> ())
								this.update = this.gameObject.AddComponent<UpdateData> ();
						else
								this.update = this.gameObject.GetComponent<UpdateData> ();

						if (!this.gameObject.GetComponent<Initialization> ())
								this.getLatest = this.gameObject.AddComponent<Initialization> ();
						else
								this.getLatest = this.gameObject.GetComponent<Initialization> ();

						// Set here so it is in place before any later latestInfo call uses
						// getLatest.
						this.getLatest.noneInit = true;

				} else if (tmpType == TownDialogButtonType.bazaarSell) {

						// openBazaarSell returns void; the lambda adapts it and returns null.
						this.button.callFunction = () => { openBazaarSell (); return null; };

				} else if (tmpType == TownDialogButtonType.strengthenEquip) {

				} else if (tmpType == TownDialogButtonType.strengthenFairy) {

				} else if (tmpType == TownDialogButtonType.turnEggs) {

						this.button.callFunction = () => { openTurnEgg (); return null; };

						if (!this.gameObject.GetComponent<UpdateData> ())
								this.update = this.gameObject.AddComponent<UpdateData> ();
						else
								this.update = this.gameObject.GetComponent<UpdateData> ();

				} else if (tmpType == TownDialogButtonType.back) {

						this.button.callFunction = back;

				} else if (tmpType == TownDialogButtonType.backpackView) {

						this.button.callFunction = () => { openBackpack (); return null; };

				} else if (tmpType == TownDialogButtonType.personal) {

						this.button.callFunction = () => { openPersonalView (); return null; };

				} else if (tmpType == TownDialogButtonType.mailbox) {

						this.button.callFunction = openMailbox;

				} else if (tmpType == TownDialogButtonType.questionReport) {
			
						this.button.callFunction = () => { openReportPage (); return null; };
			
				} else if (tmpType == TownDialogButtonType.systemNews) {

						this.button.callFunction = () => { openNewsPage (); return null; };
			
				} else if (tmpType == TownDialogButtonType.systemStaff) {

						this.button.callFunction = () => { openStaff (); return null; };
			
				} else if (tmpType == TownDialogButtonType.closeSystemOption) {

						// Both closing-style types switch to the systemOption condition and the
						// cancel sound, overriding the defaults set above.
						this.button.condition = stateType.systemOption;
			
						this.button.callFunction = () => { closeSystemOption (); return null; };
			
						this.button.soundEffect = (AudioClip)(Resources.Load ("Audio/SoundEffect/Button_Cancel", typeof(AudioClip)));
			
				} else if (tmpType == TownDialogButtonType.cancel) {

						this.button.condition = stateType.systemOption;
			
						this.button.callFunction = () => { cancel (); return null; };
			
						this.button.soundEffect = (AudioClip)(Resources.Load ("Audio/SoundEffect/Button_Cancel", typeof(AudioClip)));
			
				} else if (tmpType == TownDialogButtonType.purchaseCash) {
			
						this.button.callFunction = callCashStore;
			
				} else if (tmpType == TownDialogButtonType.none) {
			
				} else if (tmpType == TownDialogButtonType.booksBoss) {

			
						this.button.callFunction = () => { openBooksBoss (); return null; };
			
				} else if (tmpType == TownDialogButtonType.booksFairy) {

			
						this.button.callFunction = () => { openBooksFairy (); return null; };
			
				} else if (tmpType == TownDialogButtonType.booksMonster) {
			
						this.button.callFunction = () => { openBooksMonster (); return null; };
			
				} else if (tmpType == TownDialogButtonType.booksBack) {

			
						this.button.callFunction = callBooksBack;
			
				} else if (tmpType == TownDialogButtonType.boxBuy) {

						this.button.callFunction = () => { callBoxBuy (); return null; };

				} else if (tmpType == TownDialogButtonType.weakRemove) {

						this.button.callFunction = () => { callWeakRemove (); return null; };

				} else if (tmpType == TownDialogButtonType.quitGame) {

						this.button.callFunction = () => { quitGame (); return null; };

				} else if (tmpType == TownDialogButtonType.gameSetting) {

						this.button.callFunction = () => { callGameSetting (); return null; };

				} else if (tmpType == TownDialogButtonType.closeGameSetting) {

						this.button.condition = stateType.systemOption;
						this.button.callFunction = closeGameSetting;

				} else {

						// Any type not matched above, except the empty branches, is only logged,
						// and no callback is assigned.
						Debug.Log ("no this type : " + this.type);
				}
		}

		/// <summary>
		/// Starts latestInfo as a separate coroutine and returns an empty enumerator at once, so
		/// whoever runs the callback does not wait for the bazaar refresh.
		/// </summary>
		public virtual IEnumerator  openBazaarBuy ()
		{

				GlobalVariable.state = stateType.bazaarBuy;
				this.StartCoroutine (this.latestInfo ());

				return new ArrayList ().GetEnumerator ();
		}

		public virtual void  openBazaarSell ()
		{
				this.StartCoroutine (this.callSell ());
		}

		/// <summary>
		/// Sell path of the bazaar. It waits for the dialog pullout to finish, then adds the cover
		/// and the store and marks the store's first Bazaar_Generator as sell. It fetches no data
		/// and shows no loading indicator.
		/// </summary>
		public virtual IEnumerator callSell ()
		{
				yield return this.StartCoroutine (this.dialogPullout ());

				//-----get new loading cover
				Object.Instantiate (Resources.Load ("Prefab/Town/Bazaar Background Cover")).name = "Bazaar Background Cover";
		
				//-----open store
				GameObject store = (GameObject)Object.Instantiate ((GameObject)Resources.Load ("Prefab/Town/Bazaar", typeof(GameObject)));

				//-----set type
				store.GetComponentInChildren<Bazaar_Generator> ().behaviourType = BazaarBehaviour.sell;
		}

		/// <summary>
		/// The pullout is started but not awaited, so the egg list appears while the dialog is
		/// still sliding out.
		/// </summary>
		public virtual void  openTurnEgg ()
		{
				this.StartCoroutine (this.dialogPullout ());
		
				//set state
				GlobalVariable.state = stateType.eggList;
		
				//call egg list
				GameObject listObject = (GameObject)Object.Instantiate ((GameObject)Resources.Load ("Prefab/Town/TurnEgg/TurnEgg", typeof(GameObject)));
		
				listObject.name = "TurnEgg";
		}

		/// <summary>
		/// The loading indicator stays up through both the bazaar refresh and the dialog pullout.
		/// It is destroyed only after the store prefab exists.
		/// </summary>
		public virtual IEnumerator  latestInfo ()
		{
				//-------------Ready----------//
				//-----call little loading
				GameObject nowLoading = null;

				nowLoading = (GameObject)Object.Instantiate ((GameObject)Resources.Load ("Prefab/Common/Little NowLoading", typeof(GameObject)));
		
				nowLoading.name = "Little NowLoading";

				//get all latest bazaar
				yield return this.StartCoroutine (this.getLatest.BazaarRefresh ());

				yield return this.StartCoroutine (this.dialogPullout ());
		
				//-----get new loading cover
				Object.Instantiate (Resources.Load ("Prefab/Town/Bazaar Background Cover")).name = "Bazaar Background Cover";
		
				//-----open store
				Object.Instantiate (Resources.Load ("Prefab/Town/Bazaar"));

				//destroy little now loading
				Object.Destroy (nowLoading);
		}

		/// <summary>
		/// State is set before the pullout, so mainUI receives town. Town buttons are re-enabled
		/// only after the pullout completes.
		/// </summary>
		public virtual IEnumerator back ()
		{
				GlobalVariable.state = stateType.town;

				yield return this.StartCoroutine (this.dialogPullout ());

				this.StartCoroutine (CallUI.instance.mainUI (GlobalVariable.state));
		
				control.townButtonStateSetting (true);
		}

		/// <summary>
		/// After instantiating the Equipment prefab, this takes the first Unit_Generator found in
		/// the scene and fills its selection type, backpack and player from GlobalVariable.player.
		/// </summary>
		public virtual void  openBackpack ()
		{
				Unit_Generator listObject = null;
		
				Object.Instantiate ((GameObject)Resources.Load ("Prefab/Town/Equipment", typeof(GameObject)));

				listObject = (Unit_Generator)Object.FindObjectOfType (typeof(Unit_Generator));
		
				listObject.selectionType = SelectionGridType.props_view;
		
				listObject.backpack = GlobalVariable.player.backpack;
		
				listObject.player = GlobalVariable.player;
		}

		/// <summary>
		/// Convenience overload that pulls out all four parts.
		/// </summary>
		public virtual IEnumerator  dialogPullout ()
		{
				yield return this.StartCoroutine (this.dialogPullout (true, true, true, true));
		}

		/// <summary>
		/// If no TownDialog exists the slide is skipped, but the dialog tag is still removed.
		/// </summary>
		public virtual IEnumerator  dialogPullout (bool mainPart, bool dialogPart, bool pulloutNpc, bool pulloutBackground)
		{
				TownDialog listObject = null;
		
				listObject = (TownDialog)Object.FindObjectOfType (typeof(TownDialog));
		
				if (listObject)
						yield return this.StartCoroutine (listObject.pullout (mainPart, dialogPart, pulloutNpc, pulloutBackground));

				//remove dialogTag
				CallUI.instance.removeDialogTag ();
		}

		/// <summary>
		/// Slides out only the main and dialog parts, keeping NPC and background. Unlike
		/// dialogPullout, it leaves the dialog tag in place.
		/// </summary>
		public virtual IEnumerator  dialogPulloutExceptNpc ()
		{
				TownDialog listObject = null;
		
				listObject = (TownDialog)Object.FindObjectOfType (typeof(TownDialog));
		
				if (listObject)
						yield return this.StartCoroutine (listObject.pullout (true, true, false, false));
		}

		/// <summary>
		/// Stores the town music's current playback time in PlayerPrefs before the town UI is
		/// removed.
		/// </summary>
		public virtual void  openPersonalView ()
		{
				AudioSource music = GameObject.Find ("Town").GetComponent<AudioSource> ();

				PlayerPrefs.SetFloat (GlobalVariable.musicTimeKey, music.time);

				Object.Instantiate (Resources.Load ("Prefab/Town/Character Information"));

				CallUI.instance.removeDialogTag ();

				CallUI.instance.removeTownUI ();
		}

		/// <summary>
		/// Player info is refreshed before the music time is saved and the mailbox is opened, so
		/// the mailbox is created only after both updates finish.
		/// </summary>
		public virtual IEnumerator  openMailbox ()
		{
				AudioSource music = GameObject.Find ("Town").GetComponent<AudioSource> ();

				yield return this.StartCoroutine (this.updatePlayerInfo ());

				PlayerPrefs.SetFloat (GlobalVariable.musicTimeKey, music.time);

				Object.Instantiate (Resources.Load ("Prefab/Town/Mail Box"));

				CallUI.instance.removeDialogTag ();
		
				CallUI.instance.removeTownUI ();
		}

		public virtual void  openReportPage ()
		{
				// Builds the URL by appending "../feedback.php?login=" and the user id to the
				// server domain, then hands it to the platform to open.
				string url = GlobalVariable.serverDomainName + "../feedback.php?login=";
				
				url += GlobalVariable.user_id;

				Application.OpenURL (url);
		}

		public virtual void  openNewsPage ()
		{
				Object.Instantiate (Resources.Load ("Prefab/Town/Board News"));

				((Transition)Object.FindObjectOfType (typeof(Transition))).percent = 0;

				this.StartCoroutine (CallUI.instance.callBlackCurtain ());
		}

		/// <summary>
		/// Same as openNewsPage, except that afterwards percent is forced to 1.
		/// </summary>
		public virtual void  openNewsPageIdle ()
		{
				this.openNewsPage ();
			
				((Transition)Object.FindObjectOfType (typeof(Transition))).percent = 1;
		}

		public virtual void  openStaff ()
		{
				Object.Instantiate (Resources.Load ("Prefab/Town/Board Staff"));
		
				this.StartCoroutine (CallUI.instance.callBlackCurtain ());
		}

		/// <summary>
		/// Leaves state at systemoption_close, while cancel returns to town; both remove the system
		/// UI.
		/// </summary>
		public virtual void  closeSystemOption ()
		{
				GlobalVariable.state = stateType.systemoption_close;
		
				CallUI.instance.removeSystemUI ();
		}

		public virtual void  cancel ()
		{
				GlobalVariable.state = stateType.town;
		
				CallUI.instance.removeSystemUI ();
		}

		/// <summary>
		/// Reuses the bazaarBuy state for the cash store. It needs an object named "pShopManager"
		/// to exist, because the result of Find is dereferenced without a check.
		/// </summary>
		public virtual IEnumerator callCashStore ()
		{
				GlobalVariable.state = stateType.bazaarBuy;

				//-------------Ready----------//
				//-----call little loading
				GameObject nowLoading = null;

				nowLoading = (GameObject)Object.Instantiate ((GameObject)Resources.Load ("Prefab/Common/Little NowLoading", typeof(GameObject)));
		
				nowLoading.name = "Little NowLoading";

				yield return this.StartCoroutine (this.dialogPullout ());

				GameObject.Find ("pShopManager").SendMessage ("ShopGUI_OnOff", true);

				//destroy little now loading
				Object.Destroy (nowLoading);
		}

		/// <summary>
		/// Reverse of callCashStore. It waits for the town UI, re-enables buttons, then switches
		/// the shop GUI off. Start assigns it to no type.
		/// </summary>
		public virtual IEnumerator callCashBack ()
		{
				GlobalVariable.state = stateType.town;

				yield return this.StartCoroutine (CallUI.instance.mainUI (GlobalVariable.state));

				control.townButtonStateSetting (true);

				GameObject.Find ("pShopManager").SendMessage ("ShopGUI_OnOff", false);
		}

		public virtual void  openBooksFairy ()
		{
				this.StartCoroutine (this.openBook ("Fairy"));
		}

		public virtual void  openBooksMonster ()
		{
				this.StartCoroutine (this.openBook ("Monster"));
		}

		public virtual void  openBooksBoss ()
		{
				this.StartCoroutine (this.openBook ("Boss"));
		}

		/// <summary>
		/// Pulls out the dialog before choosing, so an unknown name still closes the dialog and
		/// then only logs.
		/// </summary>
		public virtual IEnumerator  openBook (string type)
		{
				yield return this.StartCoroutine (this.dialogPullout ());
		
				switch (type) {
				
				case "Fairy":
				
						Object.Instantiate (Resources.Load ("galvorix/Prefab/PictorialBookUI_fairy"));
				
						break;
				
				case "Monster":
				
						Object.Instantiate (Resources.Load ("galvorix/Prefab/PictorialBookUI_monster"));
				
						break;
				
				case "Boss":
				
						Object.Instantiate (Resources.Load ("galvorix/Prefab/PictorialBookUI_boss"));
				
						break;
				
				default:
				
						Debug.Log ("no the type, " + type);
				
						break;
				
				}
		}
		
		/// <summary>
		/// Waits for the town UI to rebuild before re-enabling buttons. It then asks the object
		/// named "PictorialBookUI" to destroy itself, which assumes that object exists.
		/// </summary>
		public virtual IEnumerator callBooksBack ()
		{
				GlobalVariable.state = stateType.town;
				yield return this.StartCoroutine (CallUI.instance.mainUI (GlobalVariable.state));
		
				control.townButtonStateSetting (true);
		
				GameObject.Find ("PictorialBookUI").SendMessage ("SelfDestroy");
		}

		/// <summary>
		/// Disables town buttons, then fades a new curtain's alpha from 0 toward 1 over about one
		/// second of frame time. percent grows by deltaTime, is clamped to 1, and is shaped by
		/// easeInOutCubic. For example, after 0.3 s percent is 0.3, and the loop ends on the frame
		/// percent reaches 1.
		/// </summary>
		public virtual IEnumerator callDiglogBackground ()
		{
				float percent = 0;

				GameObject blackCurtain = null;
		
				this.control.townButtonStateSetting (false);
		
				blackCurtain = (GameObject)Object.Instantiate ((GameObject)Resources.Load ("Prefab/Town/TownDialog_BlackCurtain", typeof(GameObject)));
		
				blackCurtain.name = "TownDialog_BlackCurtain";
		
				Color tmpColor;

				tmpColor = blackCurtain.GetComponent<MeshRenderer> ().material.color;
		
				tmpColor.a = 0;

				blackCurtain.GetComponent<MeshRenderer> ().material.color = tmpColor;
		
				while (percent < 1) {

						percent = Mathf.Clamp (percent + Time.deltaTime, 0, 1);

						float tmpPercent = Move.easeInOutCubic (0, 1, percent);
			
						tmpColor = blackCurtain.GetComponent<MeshRenderer> ().material.color;

						tmpColor.a = tmpPercent;

						blackCurtain.GetComponent<MeshRenderer> ().material.color = tmpColor;

						yield return null;
				}
		}

		/// <summary>
		/// Creates the Request dialog only if no object named "Request" exists, so repeated presses
		/// never stack dialogs.
		/// </summary>
		public virtual void  callBoxBuy ()
		{
				GameObject listObject = null;
				
				if (!GameObject.Find ("Request")) {
						listObject = (GameObject)Object.Instantiate ((GameObject)Resources.Load ("Prefab/Town/Dialog/Request", typeof(GameObject)));
			
						listObject.name = "Request";
			
						listObject.GetComponent<Request> ().requestType = RequestType.addFairyBox;
			
				}
		}

		/// <summary>
		/// Same guard as callBoxBuy, with the weakRemove request type.
		/// </summary>
		public virtual void  callWeakRemove ()
		{
				GameObject listObject = null;
				
				if (!GameObject.Find ("Request")) {
						listObject = (GameObject)Object.Instantiate ((GameObject)Resources.Load ("Prefab/Town/Dialog/Request", typeof(GameObject)));
			
						listObject.name = "Request";
			
						listObject.GetComponent<Request> ().requestType = RequestType.weakRemove;
			
				}
		}

		public virtual void  quitGame ()
		{		
				Application.Quit ();
		}

		public virtual void  callGameSetting ()
		{
				this.StartCoroutine (this.gameSetting ());
		}

		/// <summary>
		/// Reuses an open "Board GameSetting" board; a new one gets start X 96. systemOption is set
		/// only after the partial pullout completes.
		/// </summary>
		public virtual IEnumerator gameSetting ()
		{
				GameObject gameSetting = null;
				
				gameSetting = GameObject.Find ("Board GameSetting");

				if (!gameSetting) {
						gameSetting = (GameObject)Object.Instantiate ((GameObject)Resources.Load ("Prefab/Town/Board GameSetting", typeof(GameObject)));

						gameSetting.name = "Board GameSetting";
			
						gameSetting.GetComponent<Transition> ().setStartPosX (96f);
				}

				yield return this.StartCoroutine (this.dialogPulloutExceptNpc ());

				GlobalVariable.state = stateType.systemOption;
		}

		/// <summary>
		/// The NPC and background pullout runs alongside the system window's pullout, and only the
		/// latter is awaited before the town UI is rebuilt.
		/// </summary>
		public virtual IEnumerator closeGameSetting ()
		{
				//call town user ui
				GlobalVariable.state = stateType.town;


				this.StartCoroutine (this.dialogPullout (false, false, true, true));

				yield return this.StartCoroutine (this.systemPullout ());

				this.StartCoroutine (CallUI.instance.mainUI (GlobalVariable.state));
		
				control.townButtonStateSetting (true);
		}

		/// <summary>
		/// If no Get_GameSetting window exists the slide is skipped, but the system UI is still
		/// removed.
		/// </summary>
		public virtual IEnumerator systemPullout ()
		{
				Get_GameSetting windows = null;
		
				windows = (Get_GameSetting)Object.FindObjectOfType (typeof(Get_GameSetting));
		
				if (windows)
						yield return this.StartCoroutine (windows.pullout ());

				CallUI.instance.removeSystemUI ();
		}

		/// <summary>
		/// Uses the first UpdateData found anywhere in the scene, adding one here only if none
		/// exists. It reuses an existing loading indicator. User info is updated, then fairies, one
		/// after the other with the current state, and the indicator is destroyed afterwards even
		/// if another caller created it.
		/// </summary>
		public virtual IEnumerator  updatePlayerInfo ()
		{
				UpdateData update = null;

				update = (UpdateData)Object.FindObjectOfType (typeof(UpdateData));

				if (!update)
						update = this.gameObject.AddComponent<UpdateData> ();

				//-------------Ready----------//
				//-----call little loading
				GameObject nowLoading = null;

				nowLoading = GameObject.Find ("Little NowLoading");

				if (!nowLoading)
						nowLoading = (GameObject)Object.Instantiate ((GameObject)Resources.Load ("Prefab/Common/Little NowLoading", typeof(GameObject)));
		
				nowLoading.name = "Little NowLoading";

				//-------update info--------------//
				yield return StartCoroutine (update.UpdateUserInfo (GlobalVariable.state));

				yield return StartCoroutine (update.UpdateAllFairy (GlobalVariable.state));

				//destroy little now loading
				Object.Destroy (nowLoading);
		}
}
