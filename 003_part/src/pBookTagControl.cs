using UnityEngine;
using System.Collections;

/// <summary>
/// The two tags beside a fairy's photo: "normal" for its usual art and "change" for its mature
/// art. The tag in front (at the normal tag's starting x) is the art shown; ChangeTag slides the
/// two past each other. pBookGUI_Info decides whether a change is allowed; this only shows it, by
/// greying the change tag while the fairy has not matured.
/// </summary>
[System.Serializable]
public class pBookTagControl : MonoBehaviour
{
	public GameObject tagNormal;
	public GameObject tagChange;
	public bool isNormal = true;
	public bool canChange;

	private float frontX;
	private float backX;
	private float changeTime = 0.2f;

	/// <summary>
	/// The tags must already sit at their places under the page, because those places become the
	/// front and back slots.
	/// </summary>
	public virtual void SetInfo(GameObject _normal, GameObject _change, bool _canChange) {
		tagNormal = _normal;
		tagChange = _change;
		frontX = tagNormal.transform.localPosition.x;
		backX = tagChange.transform.localPosition.x;
		isNormal = true;
		setCanChange(_canChange);
	}

	/// <summary>
	/// Swaps the tags over changeTime seconds; the caller waits for it before it swaps the photo.
	/// </summary>
	public virtual IEnumerator ChangeTag() {
		float percent = 0;
		float normalFrom = tagNormal.transform.localPosition.x;
		float changeFrom = tagChange.transform.localPosition.x;
		float normalTo = isNormal ? backX : frontX;
		float changeTo = isNormal ? frontX : backX;
		Vector3 position;
		while (percent < 1) {
			percent += Time.deltaTime / changeTime;
			// Lerp clamps percent, so the last step lands exactly on the slots.
			position = tagNormal.transform.localPosition;
			position.x = Mathf.Lerp(normalFrom, normalTo, percent);
			tagNormal.transform.localPosition = position;
			position = tagChange.transform.localPosition;
			position.x = Mathf.Lerp(changeFrom, changeTo, percent);
			tagChange.transform.localPosition = position;
			yield return null;
		}
		isNormal = !isNormal;
	}

	/// <summary>
	/// For a fairy without mature art: both tags are hidden.
	/// </summary>
	public virtual void SetUnShow() {
		tagNormal.renderer.enabled = false;
		tagChange.renderer.enabled = false;
	}

	/// <summary>
	/// A new entry on the same page opens on its usual art, so the normal tag goes back to the
	/// front at once.
	/// </summary>
	public virtual void renewInfo(bool _canChange) {
		Vector3 position;
		isNormal = true;
		position = tagNormal.transform.localPosition;
		position.x = frontX;
		tagNormal.transform.localPosition = position;
		position = tagChange.transform.localPosition;
		position.x = backX;
		tagChange.transform.localPosition = position;
		tagNormal.renderer.enabled = true;
		tagChange.renderer.enabled = true;
		setCanChange(_canChange);
	}

	private void setCanChange(bool _canChange) {
		canChange = _canChange;
		tagChange.renderer.material.color = canChange ? Color.white : Color.gray;
	}
}
