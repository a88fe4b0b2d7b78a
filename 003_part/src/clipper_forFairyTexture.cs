/*
 * Rebuilds this object's material on one of three custom texture shaders, copying colour, texture,
 * offset, scale and render queue. It then publishes a clip object's world-to-local matrix under
 * the global name paired with that shader. index chooses the shader and the matrix name together,
 * so up to three clip regions can be active at once. SetInfo must run before Start, because Start
 * reads both index and matrix, and an index outside 0 to 2 throws.
 */
using UnityEngine;

[System.Serializable]
public class clipper_forFairyTexture : MonoBehaviour
{
    private Matrix4x4 matrix;
    public int index;
    public string[] matrixName = new string[] { "_ClipMatrix0", "_ClipMatrix1", "_ClipMatrix2" };
    public string[] shaderName = new string[] { "UserCustom/Modified_Texture_Shader0", "UserCustom/Modified_Texture_Shader1", "UserCustom/Modified_Texture_Shader2" };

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
        Shader.SetGlobalMatrix(matrixName[index], matrix);
    }

    public void SetInfo(GameObject _clipper, int _index)
    {
        matrix = _clipper.transform.worldToLocalMatrix;
        index = _index;
    }
}
