/*
 * Three-column layout. It adds three content areas to the list before base Awake parents them to
 * this object, then places them locally 350 units apart at x 20, 370 and 720 on one row.
 */
using UnityEngine;

	
	public class OneOneOneLayout : ContentLayout
	{
		//Corrects the positions and properties of the three content areas
	    override public void Awake()
		{
			GameObject contentArea_1 = new GameObject("contentArea1");
			GameObject contentArea_2 = new GameObject("contentArea2");
			GameObject contentArea_3 = new GameObject("contentArea3");
			
			ContentArea.Add(contentArea_1);
			ContentArea.Add(contentArea_2);
			ContentArea.Add(contentArea_3);

			base.Awake();
			contentArea_1.transform.localPosition = new Vector3(20,-20,-1);
			contentArea_2.transform.localPosition = new Vector3(370,-20,-1);
			contentArea_3.transform.localPosition = new Vector3(720,-20,-1);

			}
	}
