/*
 * Shows a value as pooled UI text at a given position. It reuses the first inactive pooled text it
 * finds, or clones the prefab under this object. The last instance to run Awake becomes the shared
 * `current`.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScorePopup : MonoBehaviour {

	public Text prefab;			//the UI text prefab to display the score as
	public static ScorePopup current;

	List<Text> popupTexts = new List<Text>();

	void Awake () {
		current = this;
	}
	public void PopScore(float value,Vector3 position)	{
		Text newOb = null;
		for (int i = 0; i < popupTexts.Count; i++) {
			if(!popupTexts[i].gameObject.activeSelf) {
				newOb = popupTexts[i];
				newOb.gameObject.SetActive(true);
				break;
			}
		}
		// Unity's null check is true only when no inactive pooled text was found.
		if(!newOb) {
			newOb = Instantiate(prefab) as Text;
			popupTexts.Add(newOb);
			newOb.transform.SetParent(transform, false);

		}
		newOb.transform.position = position;
		newOb.text = value.ToString();
	}
}
