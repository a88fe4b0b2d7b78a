/*
 * Plays a buff's vanish effect: each frame the object grows toward scaling times its start size
 * while every renderer in it and its children fades from the root's start alpha to 0, and once
 * playTime passes BattleVariables.PlayTime_BuffDisapper the object destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class BattleGUI_BuffDisappear  : MonoBehaviour {
	
	public Vector3 original_Scale;
	public float original_Color_Alpha;
	public float scaling = 2;
	public float playTime;
	public float timeScaling;

	public Renderer[] allRenderer;
	
	public virtual void Start() {
		original_Scale = gameObject.transform.localScale;
		original_Color_Alpha = gameObject.renderer.material.color.a;
		// A zero play time falls back to rate 1 to avoid dividing by zero; playTime then exceeds 0
		// on the first frame with positive deltaTime and the object is destroyed.
		timeScaling = (BattleVariables.PlayTime_BuffDisapper != 0) ? 1f / BattleVariables.PlayTime_BuffDisapper : 1f;
		allRenderer = gameObject.GetComponentsInChildren<Renderer>();
	}//--
	
	public virtual void Update() {
		playTime += Time.deltaTime * timeScaling;
		if(playTime <= BattleVariables.PlayTime_BuffDisapper)
		{
			// Lerp clamps its factor to 0..1, so once playTime reaches 1 the scale holds at
			// scaling times the start and alpha at 0 until destruction.
			gameObject.transform.localScale = original_Scale * Mathf.Lerp(1f,scaling,playTime);
			
			foreach(Renderer _render in allRenderer)
			{
				float _alpha = Mathf.Lerp(original_Color_Alpha,0f,playTime);
				Color _color = _render.material.color;
				_color.a = _alpha;
				_render.material.color = _color;
			}
		}
		else Destroy(gameObject);
		
	}//--
	
}
