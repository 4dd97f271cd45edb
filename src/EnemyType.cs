namespace Calratec
{
    /// <summary>
    /// Kind of enemy: normal and elite creeps, and three kinds of boss.
    /// </summary>
    public enum EnemyType
    {
        Normal_Creeps = 0,
        Strong_Creeps = 1,
        RandomBoss = 2,
        TowerBoss = 3,
        EnemyBoss = 4,
    }
}
