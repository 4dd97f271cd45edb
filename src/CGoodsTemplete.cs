namespace Calratec
{
    /// <summary>
    /// One goods row of CGoodsTempleteConfig. For hero and shard goods Data_ is the hero id.
    /// </summary>
    public class CGoodsTemplete
    {
        public int ID_;
        public string StrName_;
        public string StrDesc_;
        public EGoodsType Type_;
        public int Data_;
    }
}
