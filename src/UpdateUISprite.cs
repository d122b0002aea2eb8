/*
 * Runs once, in edit mode too: Update disables itself so a missing field logs only once, then
 * walks every descendant of root. Each UISprite gets the atlas, each UILabel gets the font, and
 * both have depthAdd added to their depth; root itself is untouched. The logged total counts all
 * descendants: two children, one with three of its own, logs 5.
 */
using UnityEngine;

using System.Xml.Serialization;

/**
 * UPdate UI font and Sprite 
 */
[ExecuteInEditMode]
public class UpdateUISprite : MonoBehaviour {

	public UIAtlas atlas;
	public UIFont font;

	public Transform root;

	public int depthAdd;

	void Update () {

		enabled = false;

		if (root == null) {
			Debug.LogError ("must assigned exist root");
			return;
		}

		if (atlas == null) {
			Debug.LogError ("must assigned UIAtlas first");
			return;
		}

		if (font == null) {
			Debug.LogError ("must assigned UIFont first");
			return;
		}

		Debug.LogWarning ("child count, " + searchChild (root));
	}

	private int searchChild(Transform trans){

		int childCount = trans.childCount;

		int tempSum = childCount;

		Transform targetTrans = null;
		UISprite comSprite = null;
		UILabel comLabel = null;

		for (int i=childCount-1; i>=0; --i) {
			targetTrans = trans.GetChild(i);

			if(targetTrans.childCount>0){				
				tempSum += searchChild(targetTrans);
			}

			comSprite = targetTrans.GetComponent<UISprite>();
			if(comSprite != null){
				comSprite.atlas = atlas;
				comSprite.depth += depthAdd;
			}

			comLabel = targetTrans.GetComponent<UILabel>();
			if(comLabel != null){
				comLabel.font = font;
				comLabel.depth += depthAdd;
			}

		}

		return tempSum;
	}

}
