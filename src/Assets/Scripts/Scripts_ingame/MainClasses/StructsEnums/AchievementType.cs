using UnityEngine;

/// <summary>
/// Numbered 1 to 73 without gaps. Tiered entries take consecutive values in I, II, III order.
/// </summary>
public enum AchievementType
{
	AT_Slayer_I = 1,
	AT_Slayer_II = 2,
	AT_Slayer_III = 3,
	
	AT_Elements_I = 4,
	AT_Elements_II = 5,
	AT_Elements_III = 6,
	
	AT_Pasha_I = 7,
	AT_Pasha_II = 8,
	AT_Pasha_III = 9,
	
	AT_MasteroftheMasks_I = 10,
	AT_MasteroftheMasks_II = 11,
	AT_MasteroftheMasks_III = 12,
	
	/// <summary>
	/// 0 names no member, so an unset value is never a valid achievement.
	/// </summary>
	AT_Helpfull = 13,
	AT_Hatefull = 14,
	AT_Crush = 15,
	
	AT_Faithfull = 16,
	AT_MostCompleteFighter = 17,
	
	AT_Blacksmith_I = 18,
	AT_Blacksmith_II = 19,
	AT_Blacksmith_III = 20,
	
	AT_Maskeeter_I = 21,
	AT_Maskeeter_II = 22,
	AT_Maskeeter_III = 23,
	
	AT_Maskgotthepower_I = 24,
	AT_Maskgotthepower_II = 25,
	AT_Maskgotthepower_III = 26,
	
	AT_GrandMasterShaman_I = 27,
	AT_GrandMasterShaman_II = 28,
	AT_GrandMasterShaman_III = 29,
	
	AT_MaskofMadness = 30,
	AT_PathofGlory_I = 31,
	AT_PathofGlory_II = 32,
	
	/// <summary>
	/// Follows on from 31 and 32 even though a blank line sets it apart.
	/// </summary>
	AT_PathofGlory_III = 33,
	AT_ForestandElvesnowsecure = 34,
	AT_StoneHearth = 35,
	
	AT_CthulhuisSafe = 36,
	AT_FightFirewithFire = 37,
	AT_LordoftheMasks = 38,

	AT_FriendsinHighPlaces_I = 39,
	AT_FriendsinHighPlaces_II = 40,
	AT_FriendsinHighPlaces_III = 41,

	AT_FriendorFoe_I = 42,
	AT_FriendorFoe_II = 43,
	AT_FriendorFoe_III = 44,

	AT_Colorfull = 45,
	AT_RareTeam = 46,
	AT_SuperRareTeam = 47,

	AT_MaskallianceLife = 48,
	AT_MaskallianceWater = 49,
	AT_MaskallianceFire = 50,
	AT_MaskallianceStone = 51,

	AT_HerooftheGatherford = 52,
	AT_HerooftheWestronHighroad = 53,
	AT_HerooftheQuryanRuins = 54,
	AT_HerooftheVesterheimBorder = 55,

	AT_Killingblow_I = 56,
	AT_Killingblow_II = 57,
	AT_Killingblow_III = 58,

	AT_Vendor_I = 59,
	AT_Vendor_II = 60,
	AT_Vendor_III = 61,

	/// <summary>
	/// Entries after this describe their condition in the trailing comments.
	/// </summary>
	AT_Itsfriendsturn = 62,

	AT_Matrushka = 63,	//용병들을 장인키우면서 잃는이 없이 다 성공한 유저
	AT_Leaderrole = 64,	//리더로 쓰는 용병들을 계속적으로 치료하는 유저
	AT_Reborn = 65,		//용병이 부활된 유저
	AT_Oneminusone = 66, //전투의 대부분에서  3명이서 싸우는 유저
	AT_Battlemania = 67, //전투에서 패배가 없는유저(승리율 100%)
	AT_WithoutaScratchDwarf = 68,	//용병들 생존율이 100%가 되는 셈 (난이도 상편)
	AT_WithoutaScratchElf = 69,	//용병들 생존율이 100%가 되는 셈 (난이도 상편) 두 번째 종족
	AT_WithoutaScratchHuman = 70,	//용병들 생존율이 100%가 되는 셈 (난이도 상편) 세 번째 종족
	
	AT_WithoutaScratchTeam = 71, //용병들 생존율이 100%가 되는 셈 (난이도 중편)
	AT_PowerOverwhelming = 72,	//용병의 공격력이 적의 체력을 상회하여 원턴킬을 하는 유저
	AT_AsadrasPatient = 73,		//용병의 체력이 15% 이하를 빈번하게 도달하는 유저
}
