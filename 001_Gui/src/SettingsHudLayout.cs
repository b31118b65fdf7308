/*
 * Adds two content areas and a button area to the list before base Awake parents them to this
 * object. Their local positions are set only afterwards, with the button area at the shared
 * default position.
 */
using UnityEngine;
//Layout for the "Edit Actionbar" options window
public class SettingsHudLayout : ContentLayout {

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
			
			contentArea_1.transform.localPosition = new Vector3(24,-20,-1);
			contentArea_2.transform.localPosition = new Vector3(364,-244,-1);
			content_3.transform.localPosition = buttonAreaPosition;
		}
	
}
