// Stand-in for the Anti-Cheat Toolkit's ObscuredInt: an int kept in memory (here plainly), with
// the conversions the game uses.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        int value_;

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt { value_ = value }; }

        public static implicit operator int(ObscuredInt value) { return value.value_; }

        public override string ToString() { return value_.ToString(); }
    }
}
