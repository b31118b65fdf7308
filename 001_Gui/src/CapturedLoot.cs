/*
 * Tracks captured loot containers by loot id, with a list that keeps their arrival order and a
 * cursor into that list. GetContainer creates containers on demand and moves the cursor to each
 * new one. RemoveItems and RemoveCurrent drop emptied containers and move the cursor to the last
 * remaining entry. TakeAllItems acts on whichever container the cursor points at.
 */
using System.Collections.Generic;

public class CapturedLoot {
	
	public class LootContainer : ItemList {
		
		public class LootContainerID : IContainerID, IProtocolWrite {
			ushort id;
			public LootContainerID(ushort id) { this.id = id; }
			void IProtocolWrite.Write(BgoProtocolWriter w) {
				// Writes a fixed one-byte tag before the ushort id.
				w.Write((byte)5);
				w.Write(id);
			}
			public ContainerType GetContainerType() { return ContainerType.Loot; }
		}
		
		public LootContainer(ushort id) : base(new LootContainerID(id)) {}
	}
	
	Dictionary<ushort, LootContainer> lootEntries = new Dictionary<ushort, LootContainer>();
	List<ushort> lootList = new List<ushort>();
	/// <summary>
	/// Index into lootList; it is -1 whenever the list is empty.
	/// </summary>
	int current = -1;
	
	public CapturedLoot() {}
	
	public bool Empty { get { return Count == 0; } }
	
	public LootContainer Current { get {
		if (Count == 0) return null;
		ushort id = lootList[current];
		return lootEntries[id];
	} }
	
	/// <summary>
	/// One-based position for display; it is 0 when the list is empty.
	/// </summary>
	public int CurrentNo { get { return current + 1; } }
	
	public int Count { get {
		if (lootList != null) return lootList.Count;
		return 0;
	}}
	
	public LootContainer GetContainer(ushort lootID) {
		LootContainer container;
		if (!lootEntries.TryGetValue(lootID, out container)) {
			container = new LootContainer(lootID);
			lootEntries.Add(lootID, container);
			lootList.Add(lootID);
			current = lootList.Count - 1;
		}
		return container;
	}
	
	public void AddItems(ushort lootID, ItemList items) {
		if (items.Count > 0) {
			GetContainer(lootID)._AddItems(items);
		}
	}
	
	/// <summary>
	/// Removing the last item removes the container with this lootID.
	/// </summary>
	public void RemoveItems(ushort lootID, List<ushort> itemIDs) {
		// An unknown lootID gets a fresh container here, and that container is dropped again if it
		// ends up empty.
		LootContainer container = GetContainer(lootID);
		container._RemoveItems(itemIDs);
		if (container.Count == 0) {
			current = lootList.IndexOf(lootID);
			RemoveCurrent();
		}
	}
	
	public void RemoveCurrent() {
		if (lootList.Count == 0) return;
		ushort id = lootList[current];
		lootEntries.Remove(id);
		lootList.RemoveAt(current);
		current = lootList.Count - 1;
	}
	
	public void TakeAllItems() {
		LootContainer container = Current;
		if (container == null) return;
		
		// An already empty container is discarded instead of having its items moved.
		if (container.Count == 0)
			RemoveCurrent();
		else
			container.MoveAll(Game.Me.Hold);
	}
	
}
