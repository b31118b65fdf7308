/*
 * Caches Player objects by server id. GetPlayer creates and stores a Player the first time an id
 * is seen, so every id maps to one shared instance and lookup by id never returns null.
 */
using System;
using System.Collections.Generic;

public class PlayerRegistry {
	private readonly Dictionary<uint, Player> cache = new Dictionary<uint, Player>();
	
	public PlayerRegistry() {
	}
	
	public Player GetPlayer(uint ID) {
		Player value = null;
		if (!cache.TryGetValue(ID, out value)) {
			value = new Player(ID);
			cache.Add(ID, value);
		}
		
		return value;
	}
	
	public Player this[uint ID] {
		get {
			return GetPlayer(ID);
		}
	}
	
	public Player[] GetPlayers(IEnumerable<uint> IDs) {
		List<Player> players = new List<Player>();
		foreach (uint ID in IDs) {
			players.Add(GetPlayer(ID));
		}
		return players.ToArray();
	}

	public Player GetPlayer(string name) {
		// The name is trimmed and matched without case, among cached players only; an empty or
		// blank name gives null.
		name = name.Trim();
		if (name.Length == 0) {
			return null;
		}
		
		foreach (Player player in cache.Values) {
			if (player.Name.ToLower() == name.ToLower()) {
				return player;
			}
		}
		
		return null;
	}

	public void _Clear() {
		cache.Clear();
	}
}
