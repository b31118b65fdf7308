using UnityEngine;

public class TwoOneButtonLayout : ContentLayout
{

		//Corrects the positions and properties of the three content areas
		//The third content area can be used for button widgets
	    override public void Awake()
		{
			GameObject contentArea_1 = new GameObject("contentArea1");
			GameObject contentArea_2 = new GameObject("contentArea2");
			GameObject contentArea_3 = new GameObject("buttonArea");
			
			contentArea_1.layer = gameObject.layer;
			contentArea_2.layer = gameObject.layer;
			contentArea_3.layer = gameObject.layer;
			
			ContentArea.Add(contentArea_1);
			ContentArea.Add(contentArea_2);
			ContentArea.Add(contentArea_3);

			// Positions are applied after reparenting so they are local.
			base.Awake();
			contentArea_1.transform.localPosition = new Vector3(24,-58,-1);
			contentArea_2.transform.localPosition = new Vector3(715,-138,-1);
			contentArea_3.transform.localPosition = buttonAreaPosition;
		}
}
