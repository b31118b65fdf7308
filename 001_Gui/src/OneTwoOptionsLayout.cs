using UnityEngine;

public class OneTwoOptionsLayout : ContentLayout
{
	//Corrects the positions and properties of the four content areas
	//The fourth content area can be used for button widgets
	override public void Awake ()
	{
		GameObject contentArea_1 = new GameObject ("contentArea1");
		GameObject contentArea_2 = new GameObject ("contentArea2");
		GameObject contentArea_3 = new GameObject ("contentArea3");
		GameObject content_4 = new GameObject ("buttonArea");
			
		ContentArea.Add (contentArea_1);
		ContentArea.Add (contentArea_2);
		ContentArea.Add (contentArea_3);
		ContentArea.Add (content_4);

		// Reparent first; positions below are local to it.
		base.Awake ();
		contentArea_1.transform.localPosition = new Vector3 (24, -20, -1);
		contentArea_2.transform.localPosition = new Vector3 (370, -20, -1);
		contentArea_3.transform.localPosition = new Vector3 (370, -180, -1);
		content_4.transform.localPosition = buttonAreaPosition;
	}
}
