using UnityEngine;
using System.Collections;

public partial class BattleGUI_Controller : MonoBehaviour {

	GameObject createGUI_Text_WithShadow (string _name, guiLayer _renderQueueLayer, Vector2 _position, string _string, TextAnchor _anchor, int _fontSize, Color _fontColor, int cameraMaskLayer) {
		GameObject t_GameObject = createGUI_Text (_name, _renderQueueLayer, _position, _string, _anchor, _fontSize, _fontColor, cameraMaskLayer);
		addGUI_Text_Shadow (t_GameObject);
		return t_GameObject;
  }
  
  GameObject addGUI_Text_Shadow (GameObject _source) => textureData.AddTextShadow(_source);

  public void Main () {
		fairy_Position = new Vector2[] {
			new Vector2 (-147f, 45f),
			new Vector2 (-5f, -147f),
			new Vector2 (-374f, -31f)
		};
  }
}
