// Stand-in for Anti-Cheat Toolkit's obscured types: holds the value plainly, no encryption.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        int m_value;

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt { m_value = value };
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.m_value;
        }

        public override string ToString()
        {
            return m_value.ToString();
        }
    }
}
