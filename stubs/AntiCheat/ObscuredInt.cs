// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): ObscuredInt as a plain int holder, no encoding.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>, IComparable<ObscuredInt>
    {
        // Kept as a serialized field so that JsonUtility saves and loads the number.
        [UnityEngine.SerializeField] private int hiddenValue;

        private ObscuredInt(int value) { hiddenValue = value; }

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.hiddenValue;

        public bool Equals(ObscuredInt other) => hiddenValue == other.hiddenValue;
        public override bool Equals(object obj) => obj is ObscuredInt o ? Equals(o) : obj is int i && i == hiddenValue;
        public override int GetHashCode() => hiddenValue.GetHashCode();
        public int CompareTo(ObscuredInt other) => hiddenValue.CompareTo(other.hiddenValue);
        public override string ToString() => hiddenValue.ToString();
    }
}
