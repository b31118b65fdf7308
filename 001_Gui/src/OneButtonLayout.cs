using UnityEngine;

	public class OneButtonLayout : ContentLayout
	{
		//Corrects the positions and properties of the two content areas
		//The second content area can be used for button widgets
	    override public void Awake()
		{
			GameObject contentArea_1 = new GameObject("contentArea1");
			GameObject contentArea_2 = new GameObject("buttonArea");

			ContentArea.Add(contentArea_1);
			ContentArea.Add(contentArea_2);
			// Positions are set after reparenting so they are local to this layout.
			base.Awake();
			contentArea_1.transform.localPosition = new Vector3(23,-27,-1);
			contentArea_2.transform.localPosition = buttonAreaPosition;
		}
	}
