using UnityEngine;

	//Layout for NPC hovers.
	
	public class OneTwoButtonLayout : ContentLayout
	{
		//Used for the conversation (Notebook and NPC Dialog)
		private GameObject contentArea_1;
		//Used for rewards (Notebook and NPC Dialog)
		private GameObject contentArea_2;
		//Used for the buttons (NPC Dialog)
		private GameObject contentArea_3;
		//Corrects the positions and properties of the four content areas
		//The fourth content area can be used for button widgets
	    override public void Awake()
		{
			contentArea_1 = new GameObject("contentArea1");
			contentArea_2 = new GameObject("contentArea2");
			contentArea_3 = new GameObject("contentArea3");
			GameObject content_4 = new GameObject("buttonArea");
			
			ContentArea.Add(contentArea_1);
			ContentArea.Add(contentArea_2);
			ContentArea.Add(contentArea_3);
			ContentArea.Add(content_4);

			// Reparent first so these positions are local.
			base.Awake();
			contentArea_1.transform.localPosition = new Vector3(20,-16,-1);
			contentArea_2.transform.localPosition = new Vector3(560,-16,-1);
			contentArea_3.transform.localPosition = new Vector3(560,-362,-1);
			content_4.transform.localPosition = buttonAreaPosition;
		}
	}
