/*
 * Prepares the battle cameras when the object wakes. It saves the scene's ambient light in a
 * static field and sets the ambient light to black. It finds two cameras by name, sets both to the
 * native resolution's aspect, and places the main camera's far plane from bg_Distance, a static
 * value shared by all instances.
 */
using System;
using UnityEngine;

[Serializable]
public class BattleGUI_Define : MonoBehaviour
{
    private Vector2 resolution;
    public Camera mCamera;
    public Camera mCamera_GUI;
    public static Color original_ambientLight;
    public bool ProjectionMode_Orthographic;

    public BattleGUI_Define()
    {
        resolution = new Vector2(960, 640);
    }

    public static float bg_Distance = 1;
    public void Awake()
    {
        gameObject.name = "BattleGUIController";
        original_ambientLight = RenderSettings.ambientLight;
        RenderSettings.ambientLight = Color.black;
        resolution = GlobalVariable.nativeResolution;
        mCamera = GameObject.Find("BattleCamera").GetComponent<Camera>();
        mCamera_GUI = GameObject.Find("Battle_GUI_Camera").GetComponent<Camera>();
        mCamera.fieldOfView = 90;
        // At a 90 degree field of view, tan(45°) is 1, so a native height of 640 gives 320. That
        // is the depth at which a plane that tall fills the view. The zero check avoids dividing
        // by zero.
        bg_Distance = resolution.y / 2 / (Mathf.Tan(Mathf.Deg2Rad * (mCamera.fieldOfView / 2)) == 0 ? 1 : Mathf.Tan(Mathf.Deg2Rad * (mCamera.fieldOfView / 2)));//Best distance
        mCamera.orthographic = ProjectionMode_Orthographic;
        if (mCamera.orthographic) mCamera.orthographicSize = bg_Distance;
        // Keeps a 50-unit margin past bg_Distance so things at that depth are not clipped.
        mCamera.farClipPlane = bg_Distance + 50;
        mCamera.aspect = resolution.x * 1.0f / resolution.y * 1.0f;
        mCamera_GUI.aspect = resolution.x * 1.0f / resolution.y * 1.0f;
    }

}
