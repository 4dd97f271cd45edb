using System.Collections.Generic;

namespace Calratec
{
    /// <summary>
    /// One hero template row of CTowerTempleteConfig, with its attack row and skill rows.
    /// </summary>
    public class CTowerTemplete
    {
        public int ID_;
        public string StrName_;
        // How the hero is obtained, shown while it is unknown to the player.
        public string StrGetDesc_;
        public EAttackAttribute Attribute_;
        public TowerType Type_;
        public int InitialStar_;
        // Shards needed to compose the hero.
        public int NeedChipNum_;
        public CTowerAttackData TowerAttackData_;
        public List<CSkillTemplete> SkillList_;
        // Asset bundle of the model, and the model's name inside it.
        public string PrefabName_;
        public string SkinName_3_;
    }
}
