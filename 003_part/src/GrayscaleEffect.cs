/*
 * Renders the camera image through a grayscale shader material; Start creates the material, and
 * each OnRenderImage sets the ramp texture and blits through it.
 */
using UnityEngine;

[System.Serializable]
public class GrayscaleEffect : MonoBehaviour
{
		public Texture textureRamp;
		public Material m_Material ;

		#region Function
		public void Start (){
				m_Material = new Material(Shader.Find("Hidden/Grayscale Effect"));
		}
		public void OnRenderImage (RenderTexture source, RenderTexture destination){
				m_Material.SetTexture("_RampTex",textureRamp);
				Graphics.Blit(source,destination,m_Material);
		}

		public void Main (){}
		#endregion
}
