using System.Collections.Generic;
using UnityEngine;

	//This is a dummy gameobject that describes the content and button areas of a dialog.
	public class ContentLayout : MonoBehaviour, ILocalizeable
	{
		//Add the areas to this collection
		public List<GameObject> ContentArea
		{
			get{ return contentArea; }
		}
		
		/// <summary>
		/// Shared bottom-left button position used by the subclasses with a button area.
		/// </summary>
		protected Vector3 buttonAreaPosition = new Vector3(20,-675,-1);
		private List<GameObject> contentArea = new List<GameObject>();
		
		//Corrects the position and properties of the content area.
	    virtual public void Awake()
	    {
			CorrectContentAreas ();
	    }

		//Loads the language dependend window decorations (title, button labels)
	    virtual public void Start()
	    {
			ReloadLanguageData();
	    }
		
		private void CorrectContentAreas()
		{
			foreach(GameObject area in contentArea)
			{
				// Reparents each area under the layout and matches its scale and layer so it
				// renders with the dialog.
				area.transform.parent = gameObject.transform;
				area.transform.localScale = Vector3.one;
				area.layer = gameObject.layer;
			}
		}
		
		virtual public void ReloadLanguageData()
		{
		}
	}
