/// <summary>
/// Holds plain settings for a powerup spawn: type, duration, chance and a minimum and maximum
/// respawn time. Clone copies all five fields.
/// </summary>
public class JPowerup
{
    public string type = "sector_powerup_zeus_destruction";
	public int duration = 30;
	public int chance = 1;
    public int respawnTimeMin = 5;
    public int respawnTimeMax = 8;

	public JPowerup()
    {
    }

	public JPowerup Clone()
	{
		JPowerup jp = new JPowerup();
		jp.type = this.type;
		jp.chance = this.chance;
		jp.duration = this.duration;
		jp.respawnTimeMin = this.respawnTimeMin;
		jp.respawnTimeMax = this.respawnTimeMax;
		return jp;
	}
}
