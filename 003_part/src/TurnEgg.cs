/// <summary>
/// Builds and animates a screen of egg labels and a back button. Start creates every piece from
/// prefabs, hides it off-screen or makes it transparent, and fades the background in. It then
/// slides in the title, dialog and back button, and finally the label group that matches
/// GlobalVariable.state. Update polls that shared state each frame; on a change it restarts the
/// slide, retargets the back button and refreshes the counts. The slides are coroutines that ease x
/// positions over about one second of deltaTime. refreshContent reads egg counts and cash from
/// GlobalVariable.player, so every transform must exist before it runs.
/// </summary>
[System.Serializable]
public class TurnEgg : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Starts at 5 from the constructor and is replaced in Start by the stored value.
    /// refreshContent compares the player's cash against it to enable the advencedEgg button, and
    /// writes it into that label's text.
    /// </summary>
    public int advencedEggPrice;
    
    private float backPosX;
    
    private UnityEngine.Transform backButton;
    
    private UnityEngine.Transform background;
    
    private UnityEngine.Transform dialog;
    
    private float dialogPosX;
    
    private UnityEngine.Transform npc;
    
    /// <summary>
    /// Off-screen x positions. The dialog enters from outsideLeft; the title, back button and all
    /// labels enter from outsideRight and return there when hidden.
    /// </summary>
    private float outsideLeft;
    
    private float outsideRight;
    
    /// <summary>
    /// Last copy of GlobalVariable.state this component has seen. Update compares the two to detect
    /// a state change.
    /// </summary>
    public stateType status;
    
    private UnityEngine.Transform title;
    
    private float titlePosX;
    
    private UnityEngine.Transform advencedEgg;
    
    private UnityEngine.Transform cash;
    
    private UnityEngine.Transform choseEgg;
    
    private UnityEngine.Transform goldenEgg;
    
    private UnityEngine.Transform goldenEggXn;
    
    private UnityEngine.Transform purchaseCoin;
    
    private UnityEngine.Transform purchaseEgg;
    
    private UnityEngine.Transform sliverEgg;
    
    private UnityEngine.Transform sliverEggXn;
    
    /// <summary>
    /// Resting on-screen x positions for the labels. goldenEggXn and sliverEggXn have none of their
    /// own and reuse the golden and sliver values, so they stop at the same x as those labels.
    /// </summary>
    private float labelAdvancedEggPosx;
    
    private float labelCashPosx;
    
    private float labelChoseEggPosx;
    
    private float labelGoldenEggPosx;
    
    private float labelPurchaseCoinPosx;
    
    private float labelPurchaseEggPosx;
    
    private float labelSliverEggPosx;
    
    private StringProcess dataProcess;
    
    public TurnEgg()
    {
        this.outsideLeft = -96;
        this.outsideRight = 96;
        this.backPosX = 34.8f;
        this.dialogPosX = -14.2f;
        this.titlePosX = 4.2f;
        this.labelChoseEggPosx = -29.2f;
        this.labelPurchaseEggPosx = 29.2f;
        this.labelAdvancedEggPosx = -29.2f;
        this.labelPurchaseCoinPosx = 28;
        this.labelCashPosx = 28;
        this.labelGoldenEggPosx = -29.2f;
        this.labelSliverEggPosx = 28;
        this.advencedEggPrice = 5;
    }
    
    public virtual System.Collections.IEnumerator Start()
    {
        // The global state is set before status copies it. Update then sees no change on the first
        // frames and does not start a second approach beside the one Start runs later.
        GlobalVariable.state = stateType.turnEggChose;
        this.status = GlobalVariable.state;
        // StringProcess is needed to build the stored-price key below, so it is added when the
        // object lacks one.
        this.dataProcess = this.GetComponent<StringProcess>();
        if (!this.dataProcess)
            this.dataProcess = this.gameObject.AddComponent<StringProcess>();
        // Waiting here makes sure every transform exists before refreshContent and the fades
        // dereference them.
        yield return this.StartCoroutine_Auto(this.initTurnEgg());
        // The stored price is read before the first refresh so the screen shows it at once. The
        // key is the base64 form of the name, as produced by StringProcess, and 5 is the fallback
        // when no value is stored.
        this.advencedEggPrice = UnityEngine.PlayerPrefs.GetInt(this.dataProcess.unicodeToBase64("Gachapon"), 5);
        this.refreshContent();
        // The steps run in sequence. The background fades fully in first, then the frame and back
        // button slide in, then approach brings in the group for turnEggChose.
        yield return this.StartCoroutine_Auto(this.alphaZeroToOne(this.background));
        yield return this.StartCoroutine_Auto(this.initApproach());
        yield return this.StartCoroutine_Auto(this.approach());
        yield break;
    }
    
    public virtual void Update()
    {
        // The check runs only when the shared state differs from the last one seen. A screen
        // change costs one new slide, one back-button retarget and one refresh.
        if (this.status != GlobalVariable.state)
        {
            this.status = GlobalVariable.state;
            this.StartCoroutine_Auto(this.approach());
            this.adjustBackButton();
            this.refreshContent();
        }
    }
    
    public virtual System.Collections.IEnumerator initTurnEgg()
    {
        // Each prefab is loaded, instantiated and renamed to a fixed name without Unity's
        // "(Clone)" suffix. Sliding pieces are parked at an off-screen x, while the background and
        // npc stay in place and are made transparent instead.
        this.backButton = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Town/TurnEgg/TurnEgg_BackButton", typeof(UnityEngine.GameObject)))).transform;
        this.backButton.name = "TurnEgg_BackButton";
        UnityEngine.Vector3 backButtonPos = this.backButton.localPosition;
        backButtonPos.x = this.outsideRight;
        this.backButton.localPosition = backButtonPos;
        this.background = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Town/TurnEgg/TurnEgg_BackGround", typeof(UnityEngine.GameObject)))).transform;
        this.background.name = "TurnEgg_BackGround";
        // The alpha is set to 0 so alphaZeroToOne starts from invisible. Reading .material gives
        // this renderer its own material instance, so the fade touches only this object.
        UnityEngine.Color backgroundColor = this.background.GetComponentInChildren<UnityEngine.MeshRenderer>().material.color;
        backgroundColor.a = 0;
        this.background.GetComponentInChildren<UnityEngine.MeshRenderer>().material.color = backgroundColor;
        this.dialog = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Town/TurnEgg/TurnEgg_DialogFrame", typeof(UnityEngine.GameObject)))).transform;
        this.dialog.name = "TurnEgg_DialogFrame";
        UnityEngine.Vector3 dialogPos = this.dialog.localPosition;
        dialogPos.x = this.outsideLeft;
        this.dialog.localPosition = dialogPos;
        this.npc = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Town/TurnEgg/TurnEgg_Npc", typeof(UnityEngine.GameObject)))).transform;
        this.npc.name = "TurnEgg_Npc";
        UnityEngine.Color npcColor = this.npc.GetComponentInChildren<UnityEngine.MeshRenderer>().material.color;
        npcColor.a = 0;
        this.npc.GetComponentInChildren<UnityEngine.MeshRenderer>().material.color = npcColor;
        this.title = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Town/TurnEgg/TurnEgg_Title", typeof(UnityEngine.GameObject)))).transform;
        this.title.name = "TurnEgg_Title";
        UnityEngine.Vector3 titlePos = this.title.localPosition;
        titlePos.x = this.outsideRight;
        this.title.localPosition = titlePos;
        this.advencedEgg = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Town/TurnEgg/TurnEgg_Label_AdvancedEgg", typeof(UnityEngine.GameObject)))).transform;
        this.advencedEgg.name = "TurnEgg_Label_AdvancedEgg";
        // Only the advencedEgg and cash labels have their text colour forced to black here.
        this.advencedEgg.GetComponentInChildren<UnityEngine.TextMesh>().gameObject.GetComponent<UnityEngine.MeshRenderer>().material.color = UnityEngine.Color.black;
        UnityEngine.Vector3 advencedEggPos = this.advencedEgg.localPosition;
        advencedEggPos.x = this.outsideRight;
        this.advencedEgg.localPosition = advencedEggPos;
        this.cash = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Town/TurnEgg/TurnEgg_Label_Cash", typeof(UnityEngine.GameObject)))).transform;
        this.cash.name = "TurnEgg_Label_Cash";
        this.cash.GetComponentInChildren<UnityEngine.TextMesh>().gameObject.GetComponent<UnityEngine.MeshRenderer>().material.color = UnityEngine.Color.black;
        UnityEngine.Vector3 cashPos = this.cash.localPosition;
        cashPos.x = this.outsideRight;
        this.cash.localPosition = cashPos;
        this.choseEgg = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Town/TurnEgg/TurnEgg_Label_ChoseEgg", typeof(UnityEngine.GameObject)))).transform;
        this.choseEgg.name = "TurnEgg_Label_ChoseEgg";
        UnityEngine.Vector3 choseEggPos = this.choseEgg.localPosition;
        choseEggPos.x = this.outsideRight;
        this.choseEgg.localPosition = choseEggPos;
        this.goldenEgg = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Town/TurnEgg/TurnEgg_Label_GoldenEgg", typeof(UnityEngine.GameObject)))).transform;
        this.goldenEgg.name = "TurnEgg_Label_GoldenEgg";
        UnityEngine.Vector3 goldenEggPos = this.goldenEgg.localPosition;
        goldenEggPos.x = this.outsideRight;
        this.goldenEgg.localPosition = goldenEggPos;
        this.goldenEggXn = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Town/TurnEgg/TurnEgg_Label_GoldenEggXn", typeof(UnityEngine.GameObject)))).transform;
        this.goldenEggXn.name = "TurnEgg_Label_GoldenEggXn";
        UnityEngine.Vector3 goldenEggXnPos = this.goldenEggXn.localPosition;
        goldenEggXnPos.x = this.outsideRight;
        this.goldenEggXn.localPosition = goldenEggXnPos;
        this.purchaseCoin = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Town/TurnEgg/TurnEgg_Label_PurchaseCoin", typeof(UnityEngine.GameObject)))).transform;
        this.purchaseCoin.name = "TurnEgg_Label_PurchaseCoin";
        UnityEngine.Vector3 purchaseCoinPos = this.purchaseCoin.localPosition;
        purchaseCoinPos.x = this.outsideRight;
        this.purchaseCoin.localPosition = purchaseCoinPos;
        this.purchaseEgg = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Town/TurnEgg/TurnEgg_Label_PurchaseEgg", typeof(UnityEngine.GameObject)))).transform;
        this.purchaseEgg.name = "TurnEgg_Label_PurchaseEgg";
        UnityEngine.Vector3 purchaseEggPos = this.purchaseEgg.localPosition;
        purchaseEggPos.x = this.outsideRight;
        this.purchaseEgg.localPosition = purchaseEggPos;
        this.sliverEgg = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Town/TurnEgg/TurnEgg_Label_SliverEgg", typeof(UnityEngine.GameObject)))).transform;
        this.sliverEgg.name = "TurnEgg_Label_SliverEgg";
        UnityEngine.Vector3 sliverEggPos = this.sliverEgg.localPosition;
        sliverEggPos.x = this.outsideRight;
        this.sliverEgg.localPosition = sliverEggPos;
        this.sliverEggXn = ((UnityEngine.GameObject)UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefab/Town/TurnEgg/TurnEgg_Label_SliverEggXn", typeof(UnityEngine.GameObject)))).transform;
        this.sliverEggXn.name = "TurnEgg_Label_SliverEggXn";
        UnityEngine.Vector3 sliverEggXnPos = this.sliverEggXn.localPosition;
        sliverEggXnPos.x = this.outsideRight;
        this.sliverEggXn.localPosition = sliverEggXnPos;
        // Yields one frame so the new objects exist for a frame before Start continues.
        yield return null;
        yield break;
    }
    
    /// <summary>
    /// The npc fade, title slide and dialog slide are started without waiting. Only the back-button
    /// slide is awaited. All four use the same one-second deltaTime clock, so they end at about the
    /// same time.
    /// </summary>
    public virtual System.Collections.IEnumerator initApproach()
    {
        this.StartCoroutine_Auto(this.alphaZeroToOne(this.npc));
        this.StartCoroutine_Auto(this.approachX(this.outsideRight, this.titlePosX, this.title));
        this.StartCoroutine_Auto(this.approachX(this.outsideLeft, this.dialogPosX, this.dialog));
        yield return this.StartCoroutine_Auto(this.approachX(this.outsideRight, this.backPosX, this.backButton));
        yield break;
    }
    
    /// <summary>
    /// Fades alpha from 0 to 1 with cubic easing. Clamp returns exactly 1.0 at the top, so the !=
    /// test ends the loop. At 60 fps, deltaTime is about 0.0167, which gives roughly 60 frames. obj
    /// must have a MeshRenderer in itself or a child.
    /// </summary>
    public virtual System.Collections.IEnumerator alphaZeroToOne(UnityEngine.Transform obj)
    {
        float percent = 0;
        while (percent != 1)
        {
            percent = UnityEngine.Mathf.Clamp(percent + UnityEngine.Time.deltaTime, 0.0f, 1.0f);
            float alpha = Move.easeInOutCubic(0, 1, percent);
            UnityEngine.Color color = obj.GetComponentInChildren<UnityEngine.MeshRenderer>().material.color;
            color.a = alpha;
            obj.GetComponentInChildren<UnityEngine.MeshRenderer>().material.color = color;
            yield return null;
        }
        yield break;
    }
    
    /// <summary>
    /// Eases only the local x of t from start to end over about one second. y and z keep whatever
    /// values they had.
    /// </summary>
    public virtual System.Collections.IEnumerator approachX(float start, float end, UnityEngine.Transform t)
    {
        float percent = 0;
        while (percent < 1)
        {
            percent = UnityEngine.Mathf.Clamp(percent + UnityEngine.Time.deltaTime, 0.0f, 1.0f);
            float posX = Move.easeInOutCubic(start, end, percent);
            UnityEngine.Vector3 position = t.localPosition;
            position.x = posX;
            t.localPosition = position;
            yield return null;
        }
        yield break;
    }
    
    /// <summary>
    /// The state is read anew on every frame, not once. If it changes mid-slide, the groups switch
    /// direction on the next frame and keep the current percent. turnEggOpen and town also slide
    /// the main frame out. normal and dialog hide only the label groups. tutorial moves nothing,
    /// and any other state logs once per frame.
    /// </summary>
    public virtual System.Collections.IEnumerator approach()
    {
        float percent = 0;
        while (percent < 1)
        {
            percent = UnityEngine.Mathf.Clamp(percent + UnityEngine.Time.deltaTime, 0.0f, 1.0f);
            stateType state = GlobalVariable.state;
            if (state == stateType.turnEggChose)
            {
                this.groupChose(percent, "in");
                this.groupGeneral(percent, "out");
                this.groupCharge(percent, "out");
            }
            else
            {
                if (state == stateType.turnEggGeneral)
                {
                    this.groupChose(percent, "out");
                    this.groupGeneral(percent, "in");
                    this.groupCharge(percent, "out");
                }
                else
                {
                    if (state == stateType.turnEggCharge)
                    {
                        this.groupChose(percent, "out");
                        this.groupGeneral(percent, "out");
                        this.groupCharge(percent, "in");
                    }
                    else
                    {
                        if (state == stateType.turnEggOpen)
                        {
                            this.groupMain(percent, "out");
                            this.groupChose(percent, "out");
                            this.groupGeneral(percent, "out");
                            this.groupCharge(percent, "out");
                        }
                        else
                        {
                            if (state == stateType.normal || state == stateType.dialog)
                            {
                                this.groupChose(percent, "out");
                                this.groupGeneral(percent, "out");
                                this.groupCharge(percent, "out");
                            }
                            else
                            {
                                if (state == stateType.town)
                                {
                                    this.groupMain(percent, "out");
                                    this.groupChose(percent, "out");
                                    this.groupGeneral(percent, "out");
                                    this.groupCharge(percent, "out");
                                    // Runs on every frame of this loop while the state is town,
                                    // not just once.
                                    CallUI.instance.removeTurnEggUI();
                                }
                                else
                                {
                                    if (state == stateType.tutorial)
                                    {
                                    }
                                    else
                                    {
                                        UnityEngine.Debug.Log(GlobalVariable.state + " is not allowable status");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            yield return null;
        }
        yield break;
    }
    
    /// <summary>
    /// Moves the title, dialog and back button between their resting x and their off-screen side.
    /// The dialog leaves to the left; the other two leave to the right.
    /// </summary>
    public virtual void groupMain(float percent, string dir)
    {
        this.path(this.titlePosX, this.outsideRight, percent, dir, this.title);
        this.path(this.dialogPosX, this.outsideLeft, percent, dir, this.dialog);
        this.path(this.backPosX, this.outsideRight, percent, dir, this.backButton);
    }
    
    /// <summary>
    /// Each group call passes the label's resting x as inside and its off-screen x as outside, and
    /// path picks the direction from dir.
    /// </summary>
    public virtual void groupChose(float percent, string dir)
    {
        this.path(this.labelChoseEggPosx, this.outsideRight, percent, dir, this.choseEgg);
        this.path(this.labelPurchaseEggPosx, this.outsideRight, percent, dir, this.purchaseEgg);
    }
    
    /// <summary>
    /// The Xn labels travel with the same x values as the egg labels they belong to.
    /// </summary>
    public virtual void groupGeneral(float percent, string dir)
    {
        this.path(this.labelGoldenEggPosx, this.outsideRight, percent, dir, this.goldenEgg);
        this.path(this.labelGoldenEggPosx, this.outsideRight, percent, dir, this.goldenEggXn);
        this.path(this.labelSliverEggPosx, this.outsideRight, percent, dir, this.sliverEgg);
        this.path(this.labelSliverEggPosx, this.outsideRight, percent, dir, this.sliverEggXn);
    }
    
    public virtual void groupCharge(float percent, string dir)
    {
        this.path(this.labelAdvancedEggPosx, this.outsideRight, percent, dir, this.advencedEgg);
        this.path(this.labelPurchaseCoinPosx, this.outsideRight, percent, dir, this.purchaseCoin);
        this.path(this.labelCashPosx, this.outsideRight, percent, dir, this.cash);
    }
    
    /// <summary>
    /// "in" moves from outside to inside, and "out" moves the reverse way. Any other dir logs an
    /// error and leaves both from and to at 0. A null label is skipped, so unassigned labels are
    /// tolerated.
    /// </summary>
    public virtual void path(float inside, float outside, float percent, string dir, UnityEngine.Transform label)
    {
        float from = default(float);
        float to = default(float);
        if (!label)
            return;
        if (dir == "in")
        {
            from = outside;
            to = inside;
        }
        else
        {
            if (dir == "out")
            {
                from = inside;
                to = outside;
            }
            else
                UnityEngine.Debug.LogError("no the function : " + dir);
        }
        // This check stops repeated "out" calls on an already hidden group from snapping it back.
        // For example, choseEgg rests at 96 while the state is turnEggGeneral. groupChose(percent,
        // "out") has to = 96, so the label is not moved. The same holds for "in" on a group
        // already at its resting x.
        if (label.localPosition.x != to)
        {
            float posX = Move.universal(from, to, percent, Move.easeInOutCubic);
            UnityEngine.Vector3 position = label.localPosition;
            position.x = posX;
            label.localPosition = position;
        }
    }
    
    /// <summary>
    /// Chooses what the back button does from the current screen. For turnEggOpen and tutorial the
    /// previous type is kept. Other states only log. In every case init is called afterwards, so
    /// the button always reapplies its current type. backButton must carry a TownButton_Hatcher.
    /// </summary>
    public virtual void adjustBackButton()
    {
        stateType state = GlobalVariable.state;
        if (state == stateType.turnEggChose)
            this.backButton.GetComponentInChildren<TownButton_Hatcher>().type = TownHatcherButtonType.backTown;
        else
        {
            if (state == stateType.turnEggGeneral)
                this.backButton.GetComponentInChildren<TownButton_Hatcher>().type = TownHatcherButtonType.generalBackChose;
            else
            {
                if (state == stateType.turnEggCharge)
                    this.backButton.GetComponentInChildren<TownButton_Hatcher>().type = TownHatcherButtonType.chargeBackChose;
                else
                {
                    if (state == stateType.turnEggOpen || state == stateType.tutorial)
                    {
                    }
                    else
                    {
                        UnityEngine.Debug.Log(GlobalVariable.state + " is not allowable status");
                    }
                }
            }
        }
        this.backButton.GetComponentInChildren<TownButton_Hatcher>().init();
    }
    
    /// <summary>
    /// Prop ids 27 and 28 are looked up in the player's backpack. An index of -1 means the player
    /// has none, which gives a count of 0. Nothing is refreshed while the state is turnEggOpen.
    /// </summary>
    public virtual void refreshContent()
    {
        int sliverEggId = 28;
        int goldenEggId = 27;
        int sliverIndex = default(int);
        int goldenIndex = default(int);
        int sliverCount = default(int);
        int goldenCount = default(int);
        if (GlobalVariable.state == stateType.turnEggOpen)
            return;
        goldenIndex = GlobalVariable.player.getPropIndex(goldenEggId);
        sliverIndex = GlobalVariable.player.getPropIndex(sliverEggId);
        if (goldenIndex != -1)
            goldenCount = GlobalVariable.player.backpack[goldenIndex].getCount();
        else
            goldenCount = 0;
        if (sliverIndex != -1)
            sliverCount = GlobalVariable.player.backpack[sliverIndex].getCount();
        else
            sliverCount = 0;
        this.goldenEgg.GetComponentInChildren<UnityEngine.TextMesh>().text = goldenCount.ToString();
        this.sliverEgg.GetComponentInChildren<UnityEngine.TextMesh>().text = sliverCount.ToString();
        // A count of zero disables the egg's button. Any positive count enables it again.
        if (goldenCount == 0)
            this.goldenEgg.GetComponentInChildren<Button>().canPress = false;
        else
            this.goldenEgg.GetComponentInChildren<Button>().canPress = true;
        if (this.goldenEggXn)
        {
            // The Xn label is hidden when fewer than two eggs are owned and shown again when the
            // count rises.
            if (goldenCount < 2)
                this.goldenEggXn.gameObject.SetActive(false);
            else
            {
                this.goldenEggXn.gameObject.SetActive(true);
                // The shown number is limited to between 2 and 10. For example, 3 eggs show "3"
                // and 14 eggs show "10".
                this.goldenEggXn.GetComponentInChildren<UnityEngine.TextMesh>().text = UnityEngine.Mathf.Clamp(goldenCount, 2, 10).ToString();
            }
        }
        else
        {
            // When the Xn transform is missing, the count is not shown anywhere, and this only
            // logs if it would have been visible.
            if (goldenCount >= 2)
                UnityEngine.Debug.Log("goldenEggXn not ready");
        }
        if (sliverCount == 0)
            this.sliverEgg.GetComponentInChildren<Button>().canPress = false;
        else
            this.sliverEgg.GetComponentInChildren<Button>().canPress = true;
        if (this.sliverEggXn)
        {
            if (sliverCount < 2)
                this.sliverEggXn.gameObject.SetActive(false);
            else
            {
                this.sliverEggXn.gameObject.SetActive(true);
                this.sliverEggXn.GetComponentInChildren<UnityEngine.TextMesh>().text = UnityEngine.Mathf.Clamp(sliverCount, 2, 10).ToString();
            }
        }
        else
        {
            if (sliverCount >= 2)
                UnityEngine.Debug.Log("sliverEggXn not ready");
        }
        // The button is enabled only when cash is at least the price. With a price of 5, cash of 4
        // disables it and cash of 5 enables it.
        if (GlobalVariable.player.getCash() < this.advencedEggPrice)
            this.advencedEgg.gameObject.GetComponentInChildren<Button>().canPress = false;
        else
            this.advencedEgg.gameObject.GetComponentInChildren<Button>().canPress = true;
        // Every TextMesh under the advencedEgg label gets the price, so all its child texts show
        // the same number.
        foreach (UnityEngine.TextMesh priceText in this.advencedEgg.GetComponentsInChildren<UnityEngine.TextMesh>())
        {
            priceText.text = this.advencedEggPrice.ToString();
        }
        // Every TextMesh under the cash label shows the player's current cash.
        foreach (UnityEngine.TextMesh cashText in this.cash.GetComponentsInChildren<UnityEngine.TextMesh>())
        {
            cashText.text = GlobalVariable.player.getCash().ToString();
        }
    }
    
    /// <summary>
    /// Slides only the back button in from outsideRight while the npc fades in, over about one
    /// second. It uses path, so a back button already at backPosX is left untouched.
    /// </summary>
    public virtual System.Collections.IEnumerator spApproach()
    {
        float percent = 0;
        this.StartCoroutine_Auto(this.alphaZeroToOne(this.npc));
        while (percent < 1)
        {
            percent = UnityEngine.Mathf.Clamp(percent + UnityEngine.Time.deltaTime, 0.0f, 1.0f);
            this.path(this.backPosX, this.outsideRight, percent, "in", this.backButton);
            yield return null;
        }
    }
}
