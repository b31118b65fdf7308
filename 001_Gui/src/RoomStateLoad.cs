/*
 * Requests the room's world prefab on construction and checks the request on each Update. Once the
 * request is done, every later Update sets the loaded flag and calls HandlerLoaded.
 */
using UnityEngine;

public class RoomStateLoad : RoomState {

	public dHandler HandlerLoaded;

	public delegate void dHandler();

	public Unity5AssetHandling.AssetRequest ScenePrefab;

	public RoomStateLoad(RoomLevel level) {
		ScenePrefab = Unity5AssetHandling.AssetCatalogue.Instance.Request(level.WorldCard.PrefabName + ".prefab");
	}

	public override void Update() {
		if(!ScenePrefab.IsDone) {
			return;
		}

		TransScene.roomPrefabLoaded = true;

		if(HandlerLoaded != null) {
			HandlerLoaded();
		}

		base.Update();
	}
}
