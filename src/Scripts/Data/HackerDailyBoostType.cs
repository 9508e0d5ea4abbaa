namespace GARNOREN.MotM
{
    public enum DAILYBOOSTTYPES
    {
        /// <summary>
        /// Values start at 1, so DBT_INGREDIENT is 7 and 0 matches no member.
        /// </summary>
        DBT_FIRE = 1,
        DBT_WATER,
        DBT_STONE,
        DBT_LIFE,
        DBT_ATK,
        DBT_DEF,
        DBT_INGREDIENT
    };
}
