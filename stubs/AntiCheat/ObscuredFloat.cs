// Stands in for Anti-Cheat Toolkit's ObscuredFloat (CodeStage.AntiCheat.ObscuredTypes)
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        /// <summary>
        /// Unlike the toolkit, this stub keeps no fake copy and reports no cheating to
        /// ObscuredCheatingDetector.
        /// </summary>
        private int currentCryptoKey;
        private int hiddenValue;

        private ObscuredFloat(float value)
        {
            currentCryptoKey = Random.Shared.Next(1, int.MaxValue);
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ currentCryptoKey;
        }

        public void RandomizeCryptoKey()
        {
            this = new ObscuredFloat(Decrypt());
        }

        private float Decrypt()
        {
            return BitConverter.Int32BitsToSingle(hiddenValue ^ currentCryptoKey);
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return value.Decrypt();
        }

        public bool Equals(ObscuredFloat other)
        {
            return Decrypt().Equals(other.Decrypt());
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredFloat other && Equals(other);
        }

        public override int GetHashCode()
        {
            return Decrypt().GetHashCode();
        }

        public override string ToString()
        {
            return Decrypt().ToString();
        }
    }
}
