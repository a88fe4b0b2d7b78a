/*
 * Pulses this prompt's alpha between 0.5 and 1. When the mouse is released outside a fixed screen
 * rectangle, it sets continueGame (with autoLogin) or enterOption on OP_Option, then destroys
 * itself.
 */
using UnityEngine;

[System.Serializable]
public class OP_TouchScreen : MonoBehaviour{
 
	private Rect bounds = new Rect(285,250, 350, 100);
	
	public float blingSpeed = 0.25f;
	
	private OP_Option opOption;
	
    public void Start(){
		// Setting the center moves the rectangle. For example, the center becomes (765, 70), so x
		// = 765 - 175 = 590 and y = 70 - 50 = 20 before both are scaled by GlobalVariable.scale.
		bounds.center = new Vector2(480 + bounds.x, 320 - bounds.y);
		bounds = new Rect(bounds.x * GlobalVariable.scale.x, 
						 bounds.y * GlobalVariable.scale.y, 
						       bounds.width * GlobalVariable.scale.x, 
						       bounds.height * GlobalVariable.scale.y);
			
		
		opOption = GameObject.Find("OP_Option").GetComponent<OP_Option>();
		
	}
	
	void Update(){
		
		bool true_ = true;
		
		float  alpha = Mathf.Clamp( renderer.material.color.a + blingSpeed * Time.deltaTime, 0, 1f);
		Color finalColor = renderer.material.color;
		finalColor.a = alpha;
		renderer.material.color =  finalColor;
		
		// The speed flips sign at alpha 1 and again below 0.5, which keeps the pulse within that
		// band.
		if(renderer.material.color.a == 1)
			blingSpeed *= -1;
		
		else if(renderer.material.color.a < 0.5f)
			blingSpeed *= -1;
			
		
		if(Input.GetMouseButton(0)){
			
			float offsetValue = 0.5f;
			Color finalColor_ = renderer.material.color;
			finalColor_.a = offsetValue;
			renderer.material.color =  finalColor_;
		}
		
		if(Input.GetMouseButtonUp(0)){
			
			// Mouse y is flipped with Screen.height to match the top-left origin used by the
			// rectangle.
			if( !bounds.Contains( new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) ) ){
				
				if(GlobalVariable.autoLogin == true_)
					opOption.continueGame = true;
				else
					opOption.enterOption = true;
					
				Destroy(this.gameObject);
			}
		}
	
	}
	public void Main()
	{
		
	}

}
