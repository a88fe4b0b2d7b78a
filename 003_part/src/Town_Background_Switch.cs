/*
 * Sets the town backdrop texture when the scene starts, using the global town background setting.
 * For setting 1 it also adds two snow effect prefabs under the scene object named Special Effect.
 * backgroundFileName maps the setting to a file name that Start appends to the texture folder.
 */
using UnityEngine;

public class Town_Background_Switch : MonoBehaviour
{
    private string texturePath  = "Texture/UI/Town/";
    GameObject  parentObj,bufferObj;

    public virtual void Start()
    {
        gameObject.renderer.material.mainTexture = Resources.Load<Texture>(texturePath + backgroundFileName());
        parentObj = GameObject.Find("Special Effect");
        switch(GlobalVariable.townBackground)
        {
            case 1:
                bufferObj = (GameObject)Instantiate(Resources.Load ("Prefab/Special Effects/Snow Ball",typeof(GameObject)));
                bufferObj.name = "Show Ball";
                bufferObj.transform.parent = parentObj.transform;
                // bufferObj is reused here, so after Start it holds only the Snow Flake instance.
                bufferObj = (GameObject)Instantiate(Resources.Load ("Prefab/Special Effects/Snow Flake",typeof(GameObject)));
                bufferObj.name = "Snow Flake";
                bufferObj.transform.parent = parentObj.transform;
            break;
        }
    }
    
    public virtual void Update()
    {
    }
    
    public virtual string backgroundFileName()
    {
        string fileName = null;
        // Setting 1 gives town_christmas. Any other value gives town, so the loaded path is
        // Texture/UI/Town/town.
        switch(GlobalVariable.townBackground)
        {
            case 1:
                fileName = "town_christmas";
            break;
            default:
                fileName = "town";
            break;
        }
        return fileName;
    }
}
