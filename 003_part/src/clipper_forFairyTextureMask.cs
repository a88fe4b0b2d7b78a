/*
 * Performs the same material swap as the fairy texture clipper, with two variants chosen by index
 * 0 or 1. Each variant publishes its own clip matrix global. Both variants also publish their mask
 * as the single global _MASK, so whichever object starts last sets the mask seen by both shaders.
 * SetInfo supplies the matrix, index and mask and must run before Start.
 */
using UnityEngine;

[System.Serializable]
public class clipper_forFairyTextureMask : MonoBehaviour
{
    private Matrix4x4 matrix;
    public int index;
    public Texture2D mask;
    public string[] matrixName = new string[] { "_ClipMatrix_Left", "_ClipMatrix_Right" };
    public string[] shaderName = new string[] { "UserCustom/Modified_Texture_Shader_DialoagLeft", "UserCustom/Modified_Texture_Shader_DialoagRight" };

    public void Start()
    {
        Material material = new Material(Shader.Find(shaderName[index]));
        material.color = gameObject.renderer.material.color;
        material.mainTexture = gameObject.renderer.material.mainTexture;
        material.mainTextureOffset = gameObject.renderer.material.mainTextureOffset;
        material.mainTextureScale = gameObject.renderer.material.mainTextureScale;
        int renderQueue = gameObject.renderer.material.renderQueue;
        gameObject.renderer.material = material;
        gameObject.renderer.material.renderQueue = renderQueue;
        Shader.SetGlobalTexture("_MASK", mask);
        Shader.SetGlobalMatrix(matrixName[index], matrix);
    }

    public void SetInfo(GameObject _clipper, int _index, Texture2D _mask)
    {
        matrix = _clipper.transform.worldToLocalMatrix;
        index = _index;
        mask = _mask;
    }
}
