using System;
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;

[System.Serializable]
public class pBookGUI_Info2 : MonoBehaviour
{
    public Camera pBookCamera;
    public galvorixTextureData textureData;
    public pBookGUIManager mGUIManager;
    BattleGUI_ButtonOnOff gui_button_Close;
    public InputTouchOrMouse inputControl;

    /// <summary>
    /// showType, selectedIndex and fairyChanged together pick the database entry and the picture
    /// file name; getFileName, getArtistInfo and getServerVersion all read them.
    /// </summary>
    public pBookShowType showType = pBookShowType.none;
    public int selectedIndex;
    public bool fairyChanged;
    /// <summary>
    /// Holds the file name that was shown before SetInitialAgain changed the index, so renew_Info2
    /// can tell whether the same picture was asked for again.
    /// </summary>
    public string lastFileName = null;

    public GameObject info2Object = null;
    public GameObject object_Photo;

    public GameObject object_Name;
    public GameObject object_ArtistTitle;
    public GameObject object_Artist;
    public GameObject object_Copyright;

    Vector2 startPosition_Artist = new Vector2(-46.7f, -26);

    public GameObject nowloading;
    public GameObject loadingMessage;
    public GameObject errorMessage;
    public Texture2D wwwTexture;
    /// <summary>
    /// stringLoading is also the prefix of the percentage text written by showLoadingPercent.
    /// </summary>
    string stringArtist = "插畫：", stringLoading = "讀取中...",
           stringLoadingFailed = "讀取失敗...", stringLoadingFailedMessage = "請至網路訊號良好的地方再試一次。";

    /// <summary>
    /// serverURL sits between GlobalVariable.serverDomainName and the file name in the download
    /// URL; bookKeyName plus the file name forms the PlayerPrefs key of the saved picture, e.g.
    /// "PictorialBookKey_M5".
    /// </summary>
    string serverURL = "resource/", bookKeyName = "PictorialBookKey_";

    /// <summary>
    /// baseRect_Close is in native-resolution pixels; Start scales it to the real screen and aspect
    /// into rect_Close, which Update hit-tests.
    /// </summary>
    Rect baseRect_Close = new Rect (870f, 0f, 90f, 90f);
    Rect rect_Close = new Rect (870f, 0f, 90f, 90f);

    string[] path_button_close = new string[]{"Texture/UI/System/close", "Texture/UI/System/close_hover"};

    /// <summary>
    /// isLoadingFailed is set by both loaders and blocks zoom and pan while the error picture
    /// shows; atCloselDown records that a press began on the close button; canSelection gates all
    /// of Update.
    /// </summary>
    public bool isLoadingFailed;
    public bool atCloselDown;
    public bool canSelection;

    /// <summary>
    /// maxMoveDistance is the whole pan range per axis; nowMoveDistance is kept within plus or
    /// minus half of it, measured from originPosition.
    /// </summary>
    public Vector2 maxMoveDistance;
    public Vector2 nowMoveDistance;
    public Vector2 originPosition = Vector2.zero;

    /// <summary>
    /// nowScale multiplies photoLocalScaleOriginal and is kept between scaleMin and scaleMax.
    /// </summary>
    public float nowScale = 1f, scaleMin = 0.5f, scaleMax = 2f;
    Vector3 photoLocalScaleOriginal;

	/// <summary>
	/// Only stores the selection; Start reads these values through init_Info2, so they must be set
	/// before Start to choose the first picture.
	/// </summary>
	public virtual void SetInitial (pBookShowType _type, int _index, bool _fairyChange)
	{
        showType = _type;
        selectedIndex = _index;
        fairyChanged = _fairyChange;
	}

    /// <summary>
    /// Captures the old file name before the index changes, resets panning so the photo returns to
    /// originPosition, and lets renew_Info2 decide whether to reload. Selection and input come back
    /// on only after the end of the frame.
    /// </summary>
    public virtual IEnumerator SetInitialAgain (int _index, bool _fairyChange)
    {
        lastFileName = getFileName();

        selectedIndex = _index;
        fairyChanged = _fairyChange;

        // Turns every renderer and camera back on but leaves the photo hidden until adjustPhoto
        // gives it a texture.
        showInfo2Object();

        nowMoveDistance = Vector2.zero;

        adjustPhotoPosition(nowMoveDistance);
        renew_Info2();

        yield return new WaitForEndOfFrame();
        canSelection = true;
        inputControl.SetIsRun(true);
    }

    public virtual void Awake ()
	{
        // The manager may be absent; command_Return checks it for null. textureData is added when
        // missing because every createGUI_* helper and addCamera depend on it.
        mGUIManager = (pBookGUIManager)this.gameObject.GetComponent(typeof(pBookGUIManager));


        textureData = (galvorixTextureData)this.gameObject.GetComponent(typeof(galvorixTextureData));
        if(textureData == null)
            textureData = (galvorixTextureData)this.gameObject.AddComponent(typeof(galvorixTextureData));
	}

    public virtual void Start ()
	{
        Vector2 resolution = GlobalVariable.nativeResolution;
        // Screen size over native resolution per axis; for example, a 1920-wide screen over a
        // 960-wide native size gives 2, so x 870 becomes 1740 and width 90 becomes 180.
        Vector2 screenPercent = new Vector2(1f * Screen.width / resolution.x, 1f * Screen.height / resolution.y);
        rect_Close = rectScaling(baseRect_Close, screenPercent);

        // Every panel object hangs below info2Object, so hide and show can toggle them all in one
        // sweep.
        info2Object = new GameObject("Info2");
        info2Object.transform.parent = this.gameObject.transform;

        GameObject camera = new GameObject("Camera_UpperGUI");
        // pBookCamera is passed to every createGUI_* call, so it has to exist before init_Info2.
        // It renders layer 23 at depth 3.1, and the second camera renders layer 24 at depth 3.2,
        // after it.
        pBookCamera = addCamera(camera, new int[]{23}, 3.1f);
        camera.AddComponent<Camera>();
        camera.transform.parent = info2Object.transform;

        GameObject cameraFor_UppermostGUI = new GameObject("Camera_Uppermost");
        addCamera(cameraFor_UppermostGUI, new int[]{24}, 3.2f);
        cameraFor_UppermostGUI.AddComponent<Camera>();
        cameraFor_UppermostGUI.transform.parent = info2Object.transform;

        // A second pass adjusts the already scaled rect for the screen aspect.
        rect_Close = ScreenAspectAdjust.AdjustRect(rect_Close, resolution);

        // Fetched or added before init_Info2, which calls SetIsRun on it.
        inputControl = (InputTouchOrMouse)this.gameObject.GetComponent(typeof(InputTouchOrMouse));
        if(inputControl == null)
            inputControl = (InputTouchOrMouse)this.gameObject.AddComponent(typeof(InputTouchOrMouse));

        init_Info2();
	}

    Rect rectScaling(Rect _rect, Vector2 _v2)
    {
        // Scales x and width by the vector's x, and y and height by its y.
        return new Rect(_rect.x * _v2.x, _rect.y * _v2.y, _rect.width * _v2.x, _rect.height * _v2.y);
    }
    
    public virtual void Update()
    {
        if(info2Object != null && canSelection)
        {
            // Multi-touch or a nonzero scale delta only zooms; the close button, double-click and
            // panning are handled only without them.
            if(inputControl.GetTouchCount() > 1 || inputControl.GetScaleDelta() != 0)
            {
                if(!isLoadingFailed)
                {
                    // For example, 1.9 plus a delta of 0.3 is clamped to 2. Zoom is skipped after
                    // a failed load, so the error picture keeps scale 1.
                    nowScale = Mathf.Clamp(nowScale + inputControl.GetScaleDelta(), scaleMin, scaleMax);

                    photoScaleChange(nowScale);
                    // photoScaleChange can shrink the pan range and re-clamp nowMoveDistance, so
                    // the position is applied again.
                    adjustPhotoPosition(nowMoveDistance);
                }

            }
            else
            {
                // The button shows pressed for as long as a press that started on it is held.
                if(atCloselDown)
                    gui_button_Close.SetDown();
                else
                    gui_button_Close.SetUp();

	            if(inputControl.IsLastPositionAtRect(rect_Close))
	            {
                    // Close runs only on a release while atCloselDown is still set, that is, press
                    // and release both inside rect_Close; sliding off the rect clears the flag in
                    // the else branch.
                    if(inputControl.IsInputDown())
	                    atCloselDown = true;

                    if(inputControl.IsInputUp())
                    {
                        if(atCloselDown)
                            command_Return();

                        atCloselDown = false; 
                    }
	            }
                else
                {
                    atCloselDown = false;

                    // A double-click outside the button resets zoom to 1; the re-clamped pan is
                    // applied by the pan step below in the same frame unless loading failed.
                    if(inputControl.IsInputUp() && inputControl.GetInputDoubleClick())
                    {
                        nowScale = 1f;
                        photoScaleChange(nowScale);
                    }
                }

                if(!atCloselDown && !isLoadingFailed)
                {
                    // The move delta is scaled by frame time, then clamped; with maxMoveDistance.x
                    // of 40, x stays between -20 and 20.
                    nowMoveDistance += inputControl.GetMoveDelta() * Time.deltaTime;
                    nowMoveDistance.x = Mathf.Clamp(nowMoveDistance.x, 0 - maxMoveDistance.x / 2, maxMoveDistance.x / 2);
                    nowMoveDistance.y = Mathf.Clamp(nowMoveDistance.y, 0 - maxMoveDistance.y / 2, maxMoveDistance.y / 2);

                    adjustPhotoPosition(nowMoveDistance);
                }
            }

        }
    }

    void command_Return()
    {
        // Input stops first, then the download coroutine is stopped by the name it was started
        // with, any error message is destroyed so the next entry does not show it, and the panel
        // is hidden rather than destroyed.
        inputControl.SetIsRun(false);
        canSelection = false;

        StopCoroutine("loadWWWTexture");
        GameObject.Destroy(errorMessage);
        hideInfo2Object();

        if(mGUIManager != null)
            mGUIManager.Info2Command_Close();
    }

    void hideInfo2Object()
    {
        // Objects stay alive with only renderers and cameras off, so SetInitialAgain can reuse
        // them.
        Renderer[] rendererList = info2Object.GetComponentsInChildren<Renderer>();
        foreach(Renderer v in rendererList)
            v.enabled = false;

        Camera[] childCamera = info2Object.GetComponentsInChildren<Camera>();
        foreach(Camera c in childCamera)
            c.enabled = false;
    }

    void showInfo2Object()
    {
        Renderer[] rendererList = info2Object.GetComponentsInChildren<Renderer>();
        foreach(Renderer v in rendererList)
            v.enabled = true;

        Camera[] childCamera = info2Object.GetComponentsInChildren<Camera>();
        foreach(Camera c in childCamera)
            c.enabled = true;

        object_Photo.GetComponent<Renderer>().enabled = false;
    }

    void init_Info2()
    {
        // Widgets are built before the load starts because adjustPhoto needs object_Photo, and
        // init_Close sets gui_button_Close, which Update uses.
        init_baseBoard();
        init_Logo();
        init_photoArtistAndName(getArtistInfo());
        init_Close(info2Object);

        // The load runs as a coroutine while selection is already on, so the user can close during
        // loading.
        StartCoroutine_Auto(load_photoData(getFileName(), getServerVersion()));

        info2Object.transform.localPosition = new Vector3(0, 0, info2Object.transform.localPosition.z);

        canSelection = true;
        inputControl.SetIsRun(true);
    }

    void init_baseBoard()
    {
        GameObject board = createGUI_Plane("board", 1, new Vector2(0, 0), 20, 23);
        board.transform.parent = info2Object.transform;

        Color newColor = board.GetComponent<Renderer>().material.color;
        // The board keeps its material color but at alpha 0.8.
        newColor.a = 0.8f;
        board.GetComponent<Renderer>().material.color = newColor;

        // Photo

        object_Photo = createGUI_Plane("photo", 2, new Vector2(0, 0), 20, 23);
        // The photo draws one render-queue step above the board and stays hidden until a texture
        // is loaded.
        object_Photo.GetComponent<Renderer>().enabled = false;
        object_Photo.transform.parent = info2Object.transform;
    }

    void init_Logo()
    {
        GameObject logo = createGUI_Plane("logo", 3, new Vector2(33.5f, -23.5f), 22, 24);
        logo.transform.parent = info2Object.transform;

        GameObject copyright = createGUI_Plane("copyright", 3, new Vector2(33.5f, -30.5f), 23, 24);
        copyright.transform.parent = info2Object.transform;
    }

    void init_photoArtistAndName(string[] _artistInfo)
    {
        object_ArtistTitle = createGUI_Text("Info2Astist:", 3, startPosition_Artist, stringArtist, TextAnchor.UpperLeft, 20, 24);
        object_ArtistTitle.transform.parent = info2Object.transform;

        // The artist text is a child of the title, offset by twice the title's length; a
        // three-character title puts it at local x 6.
        object_Artist = createGUI_Text("Info2Astist", 3, startPosition_Artist, _artistInfo[1], TextAnchor.UpperLeft, 30, 24);
        object_Artist.transform.parent = object_ArtistTitle.transform;
        object_Artist.transform.localPosition = new Vector3(object_ArtistTitle.GetComponent<TextMesh>().text.Length * 2, object_Artist.transform.localPosition.y + 1, object_Artist.transform.localPosition.z);

        if((string)_artistInfo[1] == string.Empty)
        {
            object_Artist.GetComponent<Renderer>().enabled = false;
            object_ArtistTitle.GetComponent<Renderer>().enabled = false;
        }

        bool hasCopyright = (string)_artistInfo[2] != string.Empty;

        object_Copyright = createGUI_Text("Info2Copyright", 3, startPosition_Artist, _artistInfo[2], TextAnchor.UpperLeft, 20, 24);
        object_Copyright.transform.parent = object_ArtistTitle.transform;
        object_Copyright.transform.localPosition = new Vector3(object_Copyright.transform.localPosition.x, -2.3f, object_Copyright.transform.localPosition.z);

        if(!hasCopyright)
        {
            object_Copyright.GetComponent<Renderer>().enabled = false;

            object_ArtistTitle.transform.localPosition = new Vector3(object_ArtistTitle.transform.localPosition.x, startPosition_Artist.y - 2.3f, object_ArtistTitle.transform.localPosition.z);
        }

        GameObject line = createGUI_Plane("line", 3, startPosition_Artist, 24, 24);
        line.transform.parent = object_ArtistTitle.transform;
        // The line ends up at local (15, 1.5) under the title.
        line.transform.localPosition = new Vector3(15, line.transform.localPosition.y, line.transform.localPosition.z);
        line.transform.localPosition = new Vector3(line.transform.localPosition.x, 1.5f, line.transform.localPosition.z);

        // The name object is named after the entry name; reshow_photoArtist renames it the same
        // way.
        object_Name = createGUI_Text((string)_artistInfo[0], 3, startPosition_Artist, _artistInfo[0], TextAnchor.UpperLeft, 36, 24);
        object_Name.transform.parent = object_ArtistTitle.transform;
        object_Name.transform.localPosition = new Vector3(object_Name.transform.localPosition.x, 6, object_Name.transform.localPosition.z);
    }

    GameObject init_Close(GameObject _parent)
    {
        GameObject close = createGUI_Plane("info2Close", 6, new Vector2(43f, 27f), 21, 24);
        close.transform.parent = _parent.transform;
        // The button gets normal and hover textures from path_button_close; Update switches it
        // with SetDown and SetUp.
        gui_button_Close = (BattleGUI_ButtonOnOff)close.AddComponent(typeof(BattleGUI_ButtonOnOff));
        gui_button_Close.SetTexture(path_button_close);
        return close;
    }

    GameObject init_LoadingMessage()
    {
        // Built lazily by showNowLoading on first use and left inactive until shown.
        GameObject parent = new GameObject("Loading");
        parent.transform.parent = info2Object.transform;

        GameObject load = (GameObject)GameObject.Instantiate( Resources.Load("galvorix/Prefab/NowLoadingIcon", typeof(GameObject)) ) as GameObject;
        load.transform.parent = parent.transform;
        load.layer = 23;
        // The spinner draws three render-queue steps above its prefab material.
        load.GetComponent<Renderer>().material.renderQueue = load.GetComponent<Renderer>().material.renderQueue + 3;

        loadingMessage = createGUI_Text("loading_Message", 3, new Vector2(0, 1.5f), stringLoading, TextAnchor.UpperLeft, 30, 23);
        loadingMessage.transform.parent = parent.transform;
        parent.transform.localPosition = new Vector3(-6, parent.transform.localPosition.y, parent.transform.localPosition.z);
        parent.SetActive(false);
        return parent;
    }

    void renew_Info2()
    {
        // Reuses the current texture only when the file name is unchanged, the saved version
        // equals the server version, and the last load did not fail; otherwise it refreshes the
        // texts and reloads.
        if(string.Equals(lastFileName, getFileName()) && pVersiontCheck(bookKeyName + getFileName(), getServerVersion()) && !isLoadingFailed)
            adjustPhoto();
        else
        {
            reshow_photoArtist();

            StartCoroutine_Auto(load_photoData(getFileName(), getServerVersion()));
        }
    }

    void reshow_photoArtist()
    {
        // Mirrors init_photoArtistAndName on the existing text objects instead of creating new
        // ones.
        string[] artistInfo = getArtistInfo();

        ((TextMesh)object_Artist.GetComponent(typeof(TextMesh))).text = (string)artistInfo[1];
        object_ArtistTitle.GetComponent<Renderer>().enabled = (string)artistInfo[1] != string.Empty;
        object_Artist.GetComponent<Renderer>().enabled = (string)artistInfo[1] != string.Empty;

        bool hasCopyright = (string)artistInfo[2] != string.Empty;
            
        object_ArtistTitle.transform.localPosition = new Vector3(object_ArtistTitle.transform.localPosition.x, startPosition_Artist.y - (!hasCopyright? 2.3f : 0), object_ArtistTitle.transform.localPosition.z);

        ((TextMesh)object_Copyright.GetComponent(typeof(TextMesh))).text = (string)artistInfo[2];
        object_Copyright.GetComponent<Renderer>().enabled = hasCopyright;

        ((TextMesh)object_Name.GetComponent(typeof(TextMesh))).text = (string)artistInfo[0];
        object_Name.name = (string)artistInfo[0];
    }

    IEnumerator load_photoData(string _fileName, string _nowVersion)
    {
		string _keyName = bookKeyName + _fileName;
        // Downloads by default; a saved key switches to the local file only when its version
        // matches the server version.
        bool _loadWWW = true;

        if(PlayerPrefs.HasKey(_keyName))
        {
            _loadWWW = !pVersiontCheck(_keyName, _nowVersion);
            Debug.Log(_keyName + " had KEY, Version(" + PlayerPrefs.GetString(_keyName) + ") check >> " + (_loadWWW? "load www" : "load file"));
        }

		// The spinner wraps either loader, and both loaders update its percentage.
		showNowLoading(true);
        if(_loadWWW)
            yield return StartCoroutine("loadWWWTexture", _fileName);
        else
            yield return StartCoroutine(loadFileToTexture(_keyName));
		showNowLoading(false);

        if(!isLoadingFailed)
        {
            adjustPhoto();

		    if(_loadWWW)
                SaveTextureToFile.SaveTexture(wwwTexture, _keyName, _nowVersion);
        }
        else
        {
            Debug.Log("isLoadingFailed " + isLoadingFailed);
            // On failure the photo plane shows the error picture instead.
            adjustPhotoWithError();
        }
    }

    IEnumerator loadWWWTexture (string _fileName)
    {
        bool isDoneNow = true;
        string _errorMessage = string.Empty;

        // For example, the domain, then "resource/", then "B12.png" for boss index 12.
        string _url = GlobalVariable.serverDomainName + serverURL + _fileName + ".png";
        isLoadingFailed = false;

        WWW _www = new WWW(_url);
        // Polls every frame until the request is done, updating the percentage.
        while(_www.isDone != isDoneNow)
        {
            showLoadingPercent(_www.progress);
            yield return null;
        }

        if(!string.IsNullOrEmpty(_www.error))
        {
            // The first three characters of the error are parsed as a number (0 when not numeric)
            // and 123 is added; an error starting "404" shows Code:527.
            _errorMessage = (stringToInt(_www.error.Substring(0, 3))+123).ToString();
            isLoadingFailed = true;
            showErrorMessage("Code:" + _errorMessage);
        }
        else
            wwwTexture = _www.texture;
    }

    IEnumerator loadFileToTexture (string _savedImageName)
    {
        bool isDoneNow = true;
        // The saved file's name is the Base64 of the key's UTF-16 bytes; the same string is
        // searched for in the file text, and the image data follows it.
        string _head = System.Convert.ToBase64String(System.Text.Encoding.Unicode.GetBytes(_savedImageName));
        string _path = "file://" + SaveTextureToFile.GetFilePath() + _head;

        WWW _load = new WWW(_path);
        isLoadingFailed = false;

        while(_load.isDone != isDoneNow)
        {
            showLoadingPercent(_load.progress);
            yield return null;
        }

        if(!string.IsNullOrEmpty(_load.error))
        {
            Debug.Log("@info2 load File Error : " + _load.error);
            isLoadingFailed = true;
            showErrorMessage("Code:4068A");
            // Deleting the version key makes the next load_photoData find no key and download
            // again.
            PlayerPrefs.DeleteKey(_savedImageName);
        }
        else
        {
            string _temp = _load.text;
            // Everything after the first occurrence of _head is read as Base64 image data.
            string _data = _temp.Substring(_temp.IndexOf(_head) + _head.Length);

            // The stored size only creates the texture; LoadImage then resizes it to the decoded
            // image.
            int _width = PlayerPrefs.GetInt(_savedImageName + "_w");
            int _height = PlayerPrefs.GetInt(_savedImageName + "_h");

            byte[] byteArray = null;

            try
            {
                byteArray = System.Convert.FromBase64String(_data);
                Texture2D loadData = new Texture2D(_width, _height, TextureFormat.ARGB32, false);
                loadData.LoadImage(byteArray);
                loadData.Apply();

                wwwTexture = loadData;
            }
            catch(Exception e)
            {
                Debug.Log("@info2 load File To Texture error : " + e);
                isLoadingFailed = true;
                showErrorMessage("Code:4068B");
                PlayerPrefs.DeleteKey(_savedImageName);
            }
        }
    }

    void showNowLoading(bool _bool)
    {
        if(nowloading == null)
            nowloading = init_LoadingMessage();

        // Creates the loading group on the first call, then only toggles it.
        nowloading.SetActive(_bool);
    }

    void showLoadingPercent (float _percent)
    {
        int return_Int;
        // Rounded up, so 0.421 shows 43%, and any progress above zero shows at least 1%.
        return_Int = Mathf.CeilToInt(_percent * 100);

        ((TextMesh)loadingMessage.GetComponent(typeof(TextMesh))).text = stringLoading + return_Int.ToString() + "%";
    }

    void showErrorMessage (string _errorMessage)
    {
        // Error

        this.errorMessage = createGUI_Text("errorMessage", 3, new Vector2(0, 0), stringLoadingFailed, TextAnchor.UpperRight, 36, 23);
        this.errorMessage.transform.parent = info2Object.transform;

        GameObject errorCode = createGUI_Text("errorCode", 3, new Vector2(0, -1.7f), _errorMessage, TextAnchor.UpperLeft, 20, 23);
        errorCode.transform.parent = this.errorMessage.transform;

        GameObject line = createGUI_Plane("line", 3, new Vector2(0, 0), 24, 24);
        line.transform.parent = this.errorMessage.transform;
        line.transform.localPosition = new Vector3(-3.25f, line.transform.localPosition.y, line.transform.localPosition.z);
        line.transform.localPosition = new Vector3(line.transform.localPosition.x, -4.5f, line.transform.localPosition.z);

        GameObject subMessage = createGUI_Text("subMessage", 3, new Vector2(0, 0), stringLoadingFailedMessage, TextAnchor.UpperLeft, 30, 24);
        subMessage.transform.parent = this.errorMessage.transform;
        subMessage.transform.localPosition = new Vector3(-18.3f, subMessage.transform.localPosition.y, subMessage.transform.localPosition.z);
        subMessage.transform.localPosition = new Vector3(subMessage.transform.localPosition.x, -5, subMessage.transform.localPosition.z);

        this.errorMessage.transform.localPosition = new Vector3(-6.4f, -4, this.errorMessage.transform.localPosition.z);
    }

    void adjustPhoto()
    {
        // Does nothing until a loader has set wwwTexture.
        if (wwwTexture == null)
            return;

        // The plane is sized at a tenth of the texture's pixels; 1024 by 768 gives 102.4 by 76.8,
        // stored below as the base scale that zoom multiplies.
        object_Photo.transform.localScale = object_Photo.transform.localScale = new Vector3((wwwTexture.width * .1f), object_Photo.transform.localScale.y, object_Photo.transform.localScale.z);
        object_Photo.transform.localScale = object_Photo.transform.localScale = new Vector3(object_Photo.transform.localScale.x, (wwwTexture.height * .1f), object_Photo.transform.localScale.z);

        object_Photo.GetComponent<Renderer>().material.mainTexture = wwwTexture;
        object_Photo.GetComponent<Renderer>().enabled = true;

        photoLocalScaleOriginal = object_Photo.transform.localScale;
        photoScaleChange(1f);
    }

    void adjustPhotoWithError()
    {
        // The error picture is entry 25 of the Book table, sized from its textureSize and raised
        // to local y 10.
        PlaneTextureData data = textureData.GetTextureData(guiTable.Book, 25);
        changeTexture(object_Photo, data.texturePath);

        object_Photo.transform.localScale = object_Photo.transform.localScale = new Vector3(data.textureSize.x, object_Photo.transform.localScale.y, object_Photo.transform.localScale.z);
        object_Photo.transform.localScale = object_Photo.transform.localScale = new Vector3(object_Photo.transform.localScale.x, data.textureSize.y, object_Photo.transform.localScale.z);

        photoLocalScaleOriginal = object_Photo.transform.localScale;
        photoScaleChange(1f);

        object_Photo.transform.localPosition = object_Photo.transform.localPosition = new Vector3(object_Photo.transform.localPosition.x, 10, object_Photo.transform.localPosition.z);
    }

    void adjustPhotoPosition(Vector2 _move)
    {
        // Offsets from originPosition on x and y; z is kept.
        object_Photo.transform.localPosition = new Vector3(originPosition.x + (_move.x * 1), object_Photo.transform.localPosition.y, object_Photo.transform.localPosition.z);
        object_Photo.transform.localPosition = new Vector3(object_Photo.transform.localPosition.x, originPosition.y + (_move.y * 1), object_Photo.transform.localPosition.z);
    }

    void photoScaleChange(float _newScale)
    {
        object_Photo.transform.localScale = photoLocalScaleOriginal * _newScale;

        // The pan range is how far the scaled photo exceeds 96 by 64. A 102.4 by 76.8 photo gets
        // 6.4 by 12.8, so panning is within ±3.2 and ±6.4; at scale 0.5 both are 0.
        maxMoveDistance.x = object_Photo.transform.localScale.x - 96;
        maxMoveDistance.y = object_Photo.transform.localScale.y - 64;

        // The negated test also turns NaN into 0.
        if(!(maxMoveDistance.x >= 0))
            maxMoveDistance.x = 0;

        if(!(maxMoveDistance.y >= 0))
            maxMoveDistance.y = 0;

        nowMoveDistance.x = Mathf.Clamp(nowMoveDistance.x, 0 - maxMoveDistance.x / 2, maxMoveDistance.x / 2);
        nowMoveDistance.y = Mathf.Clamp(nowMoveDistance.y, 0 - maxMoveDistance.y / 2, maxMoveDistance.y / 2);
    }

    string getFileName ()
    {
        string _fileName = string.Empty;
        int index = selectedIndex;

        // A type letter plus the index: monster 7 gives "M7", boss "B7", fairy "f7", or "F7" when
        // fairyChanged; none leaves the name empty.
        switch (showType)
        {
            case pBookShowType.monsterBook:
                _fileName = "M" + index.ToString();
                break;
            case pBookShowType.bossBook:
                _fileName = "B" + index.ToString();
                break;
            case pBookShowType.fairyBook:
                _fileName = (!fairyChanged? "f" : "F") + index.ToString();
                break;
        }

        return _fileName;
    }

    string[] getArtistInfo()
    {
        string[] _artist = new string[3];
        int index = selectedIndex;

        switch (showType)
        {
            case pBookShowType.monsterBook:
                _artist[0] = GlobalVariable.monsterDatabase[index].name;
                _artist[1] = GlobalVariable.monsterDatabase[index].artist;
                _artist[2] = GlobalVariable.monsterDatabase[index].copyright;
                break;
            case pBookShowType.bossBook:
                _artist[0] = GlobalVariable.bossDatabase[index].name;
                _artist[1] = GlobalVariable.bossDatabase[index].artist;
                _artist[2] = GlobalVariable.bossDatabase[index].copyright;
                break;
            case pBookShowType.fairyBook:
                _artist[0] = GlobalVariable.fairyDatabase[index].name;
                _artist[1] = GlobalVariable.fairyDatabase[index].artist;
                _artist[2] = GlobalVariable.fairyDatabase[index].copyright;
                break;
        }

        return _artist;
    }

    string getServerVersion()
    {
        string _nowVersion = string.Empty;
        int index = selectedIndex;

        switch (showType)
        {
            case pBookShowType.monsterBook:
                _nowVersion = GlobalVariable.monsterDatabase[index].picVersion;
                break;
            case pBookShowType.bossBook:
                _nowVersion = GlobalVariable.bossDatabase[index].picVersion;
                break;
            case pBookShowType.fairyBook:
                _nowVersion = GlobalVariable.fairyDatabase[index].picVersion;
                break;
        }

        return _nowVersion;
    }

    bool pVersiontCheck(string _keyName, string _serverVersion)
    {
        bool _check = false;
        // A missing key reads as "", which matches only an empty server version. Otherwise both
        // are parsed, so "03" matches "3", and two non-numeric versions both become 0 and match.
        string _nowVersion = PlayerPrefs.GetString(_keyName);

        switch(_nowVersion)
        {
            case "":
                _check = _serverVersion == string.Empty;
                break;
            default:
                _check = stringToInt(_nowVersion) == stringToInt(_serverVersion);
                break;
        }

        return _check;
    }


    int stringToInt(string str)
    {
        int returnInt;

        // Returns 0 for unparsable text, so 0 also stands for a failed parse.
        if (Int32.TryParse(str, out returnInt))
            return returnInt;
        else
        {
            Debug.LogWarning("@Info2, " + str + "can't change to Int.");
            return 0;
        }
    }

    GameObject createGUI_Plane(
        string _name, int _renderQueueLayer, Vector2 _position, int _id, int _cameraMaskLayer)
    {
        // All planes come from the Book table and are tied to pBookCamera.
        return textureData.InstantiatePlaneObject(
           pBookCamera, _name, _renderQueueLayer, _position, guiTable.Book, _id, _cameraMaskLayer);
    }

    void changeTexture(GameObject _gObject, string _path)
    {
        textureData.ReloadTexture(_gObject, _path);
    }

    GameObject createGUI_Text(string _name, int _renderQueueLayer, Vector2 _position, string _string, TextAnchor _anchor, int _fontSize, int _cameraMaskLayer)
    {
        GameObject obj = textureData.Instantiate3DTextObject(
            pBookCamera, _name, _renderQueueLayer, _position, _string, _anchor, _fontSize, Color.white, _cameraMaskLayer);

        // Text objects are created white and then shrunk to a tenth of their scale.
        obj.transform.localScale = obj.transform.localScale * 0.1F;
        return obj;
    }

    Camera addCamera(GameObject _gameObject, int[] _cullingMask, float _depth)
    {
        // Clearing depth only lets each camera draw over the cameras rendered before it.
        return textureData.AddCameraAtGameObject(
            _gameObject,
            CameraClearFlags.Depth,
            _cullingMask, true, 32, 15, _depth);
    }

    public virtual void Main()
    {
    }
}
