// Stand-in for Anti-Cheat Toolkit's obscured types: the value is kept encrypted in memory with a per-instance key.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    static class ObscuredKey
    {
        static readonly System.Random rng = new System.Random();
        public static int Next() { lock (rng) return rng.Next(1, int.MaxValue); }
    }

    /// <summary>
    /// Keeps no decoy copy, so tampering goes unreported, unlike the toolkit, whose detector can
    /// report it.
    /// </summary>
    public struct ObscuredBool
    {
        int key, hidden;
        public static implicit operator ObscuredBool(bool value) { int k = ObscuredKey.Next(); return new ObscuredBool { key = k, hidden = (value ? 1 : 0) ^ k }; }
        public static implicit operator bool(ObscuredBool value) { return (value.hidden ^ value.key) == 1; }
    }

    public struct ObscuredFloat
    {
        int key, hidden;
        public static implicit operator ObscuredFloat(float value) { int k = ObscuredKey.Next(); return new ObscuredFloat { key = k, hidden = System.BitConverter.SingleToInt32Bits(value) ^ k }; }
        public static implicit operator float(ObscuredFloat value) { return System.BitConverter.Int32BitsToSingle(value.hidden ^ value.key); }
    }
}
