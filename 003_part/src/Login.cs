/*
 * Runs a login panel that slides in from the side and then draws an ID field and a password field
 * through IMGUI. Start waits for the option button's exit animation inside windowIn and only then
 * shows the GUI. Update polls the Loading component on the same object: it calls Loading.login
 * whenever allReady is set, and it reopens the form if a data error follows a submit. Clicks
 * inside either field set controlID, which tipControl reads to hide that field's placeholder
 * cover. login() passes the entered credentials to Loading.connection and hides the form until an
 * error brings it back.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Loading))]
public class Login : MonoBehaviour
{
    public virtual void Awake()
    {
        gameObject.name = "Login";
    }
    
    public virtual System.Collections.IEnumerator Start()
    {
        // Scene objects named "Cover GameID" and "Cover Password" must exist here; tipControl
        // turns their renderers on and off.
        tipGameId = GameObject.Find("Cover GameID").GetComponent<Transform>();
        tipPassword = GameObject.Find("Cover Password").GetComponent<Transform>();
        {
            // Puts the panel at startPosX (92 by default), which is the x that windowIn eases away
            // from.
            float num = startPosX;
            Vector3 local = transform.localPosition;
            local.x = num;
            transform.localPosition = local;
        }
        loading = (Loading)gameObject.GetComponent(typeof(Loading));
        // The base rect has zero size and x -3, so adding it only shifts each field left; for
        // example, userIDPos x goes from 538 to 535.
        baseRect = new Rect((float)(-3), (float)0, (float)0, (float)0);
        userIDPos = AddRect(baseRect, userIDPos);
        passwordPos = AddRect(baseRect, passwordPos);
        // Restores the last saved account ID, or an empty string if none is stored.
        userID = PlayerPrefs.GetString(GlobalVariable.account_ID_save_name, string.Empty);
        yield return new WaitForSeconds(0.1f);
        yield return StartCoroutine(windowIn());
        // The form stays hidden until the slide-in coroutine has finished.
        GUIOnOff = true;
    }
    
    public virtual void Update()
    {
        if (loading.allReady)
        {
            loading.login();
        }
        // guiFlag is set only by login(), so a data error reopens the form once for each
        // submission.
        if (loading.dataError && guiFlag)
        {
            GUIOnOff = true;
            guiFlag = false;
        }
        // The flag is reset every frame and cleared when a click lands in a field; a click
        // anywhere else sets controlID back to 0.
        controlZeroFlag = true;
        if (inside(userIDPos))
        {
            controlID = 1;
            controlZeroFlag = false;
        }
        if (inside(passwordPos))
        {
            controlID = 2;
            controlZeroFlag = false;
        }
        if (Input.GetMouseButtonDown(0))
        {
            if (controlZeroFlag)
            {
                controlID = 0;
            }
        }
    }
    
    public virtual void OnGUI()
    {
        if (GUIOnOff)
        {
            GUI.matrix = ScreenAspectAdjust.GetGUINewMartix();
            if (Application.isEditor)
            {
                userID = GUI.TextField(userIDPos, userID, fontStyle);
                // Caps the typed ID at maxLength (25) characters after each GUI pass.
                if (userID.Length > maxLength)
                {
                    userID = userID.Substring(0, maxLength);
                }
                password = StringProcess.passwordMask(passwordPos, password, maskChar, fontStyle);
            }
            else
            {
                userID = GUI.TextField(userIDPos, userID, fontStyle);
                if (userID.Length > maxLength)
                {
                    userID = userID.Substring(0, maxLength);
                }
                password = StringProcess.passwordMask(passwordPos, password, maskChar, fontStyle);
            }
            tipControl();
        }
    }
    
    /// <summary>
    /// Adds two rects component by component; Start uses this to offset the field positions.
    /// </summary>
    public virtual Rect AddRect(Rect rectA, Rect rectB)
    {
        Rect rect = new Rect();
        rect.x = rectA.x + rectB.x;
        rect.y = rectA.y + rectB.y;
        rect.width = rectA.width + rectB.width;
        rect.height = rectA.height + rectB.height;
        return rect;
    }
    
    public virtual void login()
    {
        StartCoroutine(loading.connection(userID, password));
        // Hides the form while connecting; guiFlag lets Update restore it on a data error.
        GUIOnOff = false;
        guiFlag = true;
    }
    
    public virtual System.Collections.IEnumerator windowIn()
    {
        OP_SelectLoginMode optionObj = null;
        float percent = 0;
        optionObj = GameObject.Find("Option Button").GetComponent<OP_SelectLoginMode>();
        yield return StartCoroutine(optionObj.optionOut());
        while (transform.localPosition.x > endPosX)
        {
            {
                float num = Move.easeInOutCubic(startPosX, endPosX, percent);
                Vector3 local = transform.localPosition;
                local.x = num;
                transform.localPosition = local;
            }
            // percent advances by frame time and is clamped to 1, so the ease runs for about one
            // second; the loop ends only once x is no greater than endPosX.
            percent = Mathf.Clamp(percent + Time.deltaTime, (float)0, (float)1);
            yield return null;
        }
        yield return null;
    }
    
    public virtual void tipControl()
    {
        // A placeholder shows only while its field is empty and is not the one last clicked.
        if (0 == userID.Length && 1 != controlID)
        {
            tipGameId.GetComponent<Renderer>().enabled = true;
        }
        else
        {
            tipGameId.GetComponent<Renderer>().enabled = false;
        }
        if (0 == password.Length && 2 != controlID)
        {
            tipPassword.GetComponent<Renderer>().enabled = true;
        }
        else
        {
            tipPassword.GetComponent<Renderer>().enabled = false;
        }
    }
    
    public virtual bool inside(Rect source)
    {
        Rect rect = new Rect();
        Vector2 vector = new Vector2();
        vector = Input.mousePosition;
        // Flips y, because Input measures from the bottom-left while GUI rects measure from the
        // top-left.
        vector.y = Screen.height - vector.y;
        // Scales the layout rect by GlobalVariable.scale before hit testing against the pixel
        // mouse position.
        rect.x = source.x * GlobalVariable.scale.x;
        rect.y = source.y * GlobalVariable.scale.y;
        rect.width = source.width * GlobalVariable.scale.x;
        rect.height = source.height * GlobalVariable.scale.y;
        // True only on the frame the left button goes down inside the rect.
        return rect.Contains(vector) ? Input.GetMouseButtonDown(0) : false;
    }
    
    public Login()
    {
        userID = string.Empty;
        userIDPos = new Rect((float)538, (float)224, (float)308, (float)56);
        password = string.Empty;
        passwordPos = new Rect((float)538, (float)296, (float)308, (float)56);
        maxLength = 25;
        maskChar = "*";
        startPosX = 92;
        popSpeed = 120;
        controlZeroFlag = true;
        oneTime = true;
        strMask = string.Empty;
    }
    
    private Loading loading;
    
    private Rect baseRect;
    
    private string userID;
    
    private Rect userIDPos;
    
    private string password;
    
    private Rect passwordPos;
    
    private int maxLength;
    
    private string maskChar;
    
    private Vector3 mousePos;
    
    private float startPosX;
    
    private float endPosX;
    
    private float popSpeed;
    
    private bool GUIOnOff;
    
    private bool guiFlag;
    
    public GUIStyle fontStyle;
    
    private Transform tipGameId;
    
    private Transform tipPassword;
    
    private int controlID;
    
    private bool controlZeroFlag;
    
    private bool oneTime;
    
    private string strMask;
}
