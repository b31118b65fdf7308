/*
 * Holds serialized point paths. When the object is selected in the editor, it draws each path as
 * connected line segments, cycling gizmo colors per path. Points are drawn as given, not
 * transformed by this object.
 */
using UnityEngine;

[System.Serializable]
public class HullPathPoints : MonoBehaviour {

	[SerializeField]
	public HullPath[] paths;
	
	void OnDrawGizmosSelected(){
		if(paths==null)return;
		Color[] colors = new Color[]{Color.blue,Color.yellow,Color.cyan,Color.red,Color.white,Color.magenta};
		Gizmos.color = Color.blue;
		int colorIndex = 0;
		for(int i=0;i<paths.Length; ++i){
			Vector3[] p = paths[i].points;
			for(int j=1; j<p.Length; ++j){
				Gizmos.DrawLine(p[j-1],p[j]);
			}
			Gizmos.color = colors[(++colorIndex)%colors.Length];
		}
	}
	
	[System.Serializable]
	public struct HullPath{
		public Vector3[] points;
	}
}
