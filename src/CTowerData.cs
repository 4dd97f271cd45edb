namespace Calratec
{
    /// <summary>
    /// The player's record of one hero: owned or not, its shards and its stars.
    /// </summary>
    public class CTowerData
    {
        public int templeteID;
        public bool IsHave_;
        public int ChipNumber_;
        public int TowerStar;

        /// <summary>
        /// Shards needed to compose the hero.
        /// </summary>
        public int NeedChipNum_
        {
            get { return GetTemplete().NeedChipNum_; }
        }

        public CTowerTemplete GetTemplete()
        {
            return CTowerTempleteConfig.Instance().GetTowerTempleteByItemID(templeteID);
        }

        public void AddStarLevel(int level)
        {
            TowerStar += level;
        }
    }
}
