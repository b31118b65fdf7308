/*
 * Sends the DialogAdvance message through the facade each time the attached object is clicked.
 */
using UnityEngine;

public class DialogAdvancedTestScript : MonoBehaviour {

	void OnClick () {
		FacadeFactory.GetInstance().SendMessage(Message.DialogAdvance);
	}
}
