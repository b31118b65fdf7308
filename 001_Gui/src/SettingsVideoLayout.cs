/*
 * Stacks two content areas at x 24, one at y -27 and one at y -163, with a button area at the
 * shared default position. The positions are set after base Awake parents the areas to this
 * object.
 */
using UnityEngine;

public class SettingsVideoLayout : ContentLayout {

	// Use this for initialization
	override public void Awake()
	{
		
		GameObject contentArea_1 = new GameObject("contentArea1");
		GameObject contentArea_2 = new GameObject("contentArea2");
		GameObject content_3 = new GameObject("buttonArea");
		
		//add content areas to list
		ContentArea.Add(contentArea_1);
		ContentArea.Add(contentArea_2);
		ContentArea.Add(content_3);

		base.Awake();
		
		contentArea_1.transform.localPosition = new Vector3(24,-27,-1);
		contentArea_2.transform.localPosition = new Vector3(24,-163,-1);
		content_3.transform.localPosition = buttonAreaPosition;
	}
	

}
