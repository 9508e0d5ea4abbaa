/// <summary>
/// Numbers the two genders from 1, so the default 0 matches neither member.
/// </summary>
public enum GENDER
{
	MALE = 1,
	FEMALE = 2,
}
