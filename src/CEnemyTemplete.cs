using Calratec;

/// <summary>
/// One enemy row of CEnemyTempleteConfig. Ids of 300 and up are bosses.
/// </summary>
public class CEnemyTemplete
{
    public int ID_;
    public string StrName_;
    public EDefenseAttribute Attribute_;
    public EnemyType EnemyType_;
    public string SkillName_;
    public string StrDesc_;
    // Asset bundle of the model, and the model's name inside it.
    public string PrefabName_;
    public string SkinName_;
    // For a TowerBoss, the hero whose model it borrows.
    public int TowerID_;
    public float IllustratedModelScale_;
}
