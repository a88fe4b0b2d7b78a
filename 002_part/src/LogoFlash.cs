/*
 * Plays a repeating sweep of a second texture across the object. Start swaps the renderer's
 * material for a copy of a loaded flash material that carries the original main texture and
 * flashTexture. Update then eases the flash texture's x offset from start to end over one second.
 * After each sweep, a coroutine waits waitingTime seconds and restarts it.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class LogoFlash : MonoBehaviour {
	
	public	float 		start 		= 1;
	public	float 		end 		= -1;
	public	float 		percent;
	public	float 		waitingTime = 1;
	public	Material	originalMaterial;
	public	Material	flashMaterial;
	public	Texture2D	flashTexture;
	
	// Use this for initialization
	public	virtual	void	Start () {
	
		
		
		if( gameObject.GetComponent<Renderer>() != null )
		{
			originalMaterial 	= gameObject.GetComponent<Renderer>().material;
		    flashMaterial		= (Material) Instantiate( (Material)Resources.Load( "galvorix/Materials/Self-Illumin-Transparent-FlashMuplt" , typeof( Material) )  ) ;
			
			flashMaterial.renderQueue         = originalMaterial.renderQueue;
 			flashMaterial.SetTexture( "_MainTex" , originalMaterial.mainTexture  );
 			flashMaterial.SetTexture( "_FlashTex" , flashTexture  );
			gameObject.GetComponent<Renderer>().material			  = flashMaterial;
		}
			
	}
	
	// Update is called once per frame
	public	virtual	void	Update () {
		
		// The value -9999 marks a finished sweep that is waiting, so only one waiting coroutine
		// starts per sweep.
		if( percent < 1 && percent != -9999)
		{
			
			percent	=	Mathf.Clamp( percent + Time.deltaTime , 0 , 1 );
			((MeshRenderer)gameObject.GetComponent<MeshRenderer>()).material.SetTextureOffset( "_FlashTex"  , new Vector2( easeInOutCubic( start , end , percent ) , 0)  );
		}
		else if( percent != -9999 )
		{
			percent	=	-9999;
			StartCoroutine( waiting() );
		}
	}
	
	public	virtual	IEnumerator		waiting() {
		
		yield return new WaitForSeconds( waitingTime );
		percent 	=	 0;
	}
	
	/// <summary>
	/// This is a cubic ease-in-out. With start 1 and end -1, percent 0.25 gives 0.875 and percent
	/// 0.5 gives 0.
	/// </summary>
	float easeInOutCubic (float start, float end, float percent){
		percent /= .5f;
		end -= start;
		if (percent < 1) return end / 2 * percent * percent * percent + start;
		percent -= 2;
		return end / 2 * (percent * percent * percent + 2) + start;
	}
	
	/// <summary>
	/// flashTexture is read only in Start, so this call matters only before it.
	/// </summary>
	public	virtual	void	SetFlashTexturePath( string _path ) {	flashTexture	=	(Texture2D)	Resources.Load( _path , typeof( Texture2D ) );			}
	public	virtual	void	Main(){}
	}
