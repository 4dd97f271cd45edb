/// <summary>
/// The enemy skill table.
/// Nothing reads its rows, so none are parsed: it only keeps its place in the start-up chain.
/// </summary>
public class CEnemySkillConfig : ISingleton<CEnemySkillConfig>
{
    public void LoadResource()
    {
        CConfigLoader.Load(this, "EnemySkill_config", null);
    }
}
