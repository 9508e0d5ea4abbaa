/// <summary>
/// Plain data holder for one player's summary: ID, name, level, arena points, login time, mask
/// stats and friend flag.
/// </summary>
public class PlayerShortDesc
{
	public string PlayerID;
	public string UserName;
	public int Level;
	public int ArenaPoint;
	public string loginTime;
	public int Invitation;
	
	public int MaskLevel;
    public int MaskSkill;
	public int isFriend;
	
	public Equipment_SubType equipmentSubType;
}
