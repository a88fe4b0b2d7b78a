/*
 * Swaps this object's material for a new one on UserCustom/Modified_Text_Shader, keeping its main
 * texture and render queue. It publishes a clip object's world-to-local matrix as the global
 * _ClipMatrix, shared by every material that reads it. SetInfo or SetOngoing should run before
 * Start to set that first matrix, and after SetOngoing, Update republishes it every frame.
 */
using UnityEngine;

[System.Serializable]
public class clipper : MonoBehaviour
{
    private Matrix4x4 matrix;
    public bool ongoing;
    public GameObject clipperObject;

    public void Start()
    {
        Material material = new Material(Shader.Find("UserCustom/Modified_Text_Shader"));
        material.mainTexture = gameObject.renderer.material.mainTexture;
        int renderQueue = gameObject.renderer.material.renderQueue;
        gameObject.renderer.material = material;
        gameObject.renderer.material.renderQueue = renderQueue;
        Shader.SetGlobalMatrix("_ClipMatrix", matrix);
    }

    public void Update()
    {
        if (ongoing)
        {
            Shader.SetGlobalMatrix("_ClipMatrix", clipperObject.transform.worldToLocalMatrix);
        }
    }

    public void SetInfo(GameObject _clipper)
    {
        matrix = _clipper.transform.worldToLocalMatrix;
    }

    public void SetOngoing(GameObject _clipper)
    {
        ongoing = true;
        clipperObject = _clipper;
        SetInfo(clipperObject);
    }
}
