/*
 * Holds one mob entry of a spawn point: type, level, count and chance. LoadMobJData caches content
 * data for it, and GetShipName builds a label from that data, so it has to run after the load.
 */
using Json;
public class Mob
{
	public string type = "mob_colonial";

	public int level = 1;

	public int count = 1;

	public int chance = 1;

	[JsonFieldAttribute(serialize = false, deserialize = false)]
	public Json.JsonData m_jMobData = new Json.JsonData(Json.JsonType.Null);

	[JsonFieldAttribute(serialize = false, deserialize = false)]
	public Json.JsonData m_jShipData = new Json.JsonData(Json.JsonType.Null);

	[JsonFieldAttribute(serialize = false, deserialize = false)]
	public string m_shipName = string.Empty;

	public Mob()
	{
	}

	/// <summary>
	/// Copies only the four settings; the cached data and the name start at their defaults.
	/// </summary>
	public Mob(Mob bot)
	{
		this.type = bot.type;
		this.level = bot.level;
		this.count = bot.count;
		this.chance = bot.chance;
	}

	public void LoadMobJData()
	{
		this.m_jMobData = ContentDB.GetDocumentRaw(this.type);
		if (this.m_jMobData != null)
		{
			if (this.m_jMobData.Object.ContainsKey("Ship"))
			{
				this.m_jShipData = ContentDB.GetDocumentRaw(this.m_jMobData.Object["Ship"].String);
			}
			else
			{
				// Without a Ship key the ship data becomes null, and GetShipName then leaves the
				// name unchanged.
				this.m_jShipData = null;
			}
		}
	}

	public void GetShipName()
	{
		if (this.m_jShipData != null && this.m_jShipData.Object.ContainsKey("Name"))
		{
			Json.JsonData nameObj = this.m_jShipData.Object["Name"];
			// Uses the same label format as CruiserSP: "| Name |" for a string, or "| A | B | "
			// for the string entries of an object.
			string text = "| ";
			if (!nameObj.IsString)
			{
				foreach (string key in nameObj.Object.Keys)
				{
					if (nameObj.Object[key].IsString)
					{
						text = text + nameObj.Object[key].ToJsonString(string.Empty) + " | ";
					}
				}
				this.m_shipName = text;
			}
			else
			{
				text = text + this.m_jShipData.Object["Name"].ToJsonString(string.Empty) + " |";
			}
			this.m_shipName = text;
		}
	}
}
