// Stand-in for Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes): an int kept XOR-masked in memory.
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>An int held as value XOR a random per-instance key; converts to and from int
    /// implicitly, so arithmetic, comparisons and compound assignments work as on int.
    /// Serialised by System.Text.Json as the plain number.</summary>
    [Serializable]
    [JsonConverter(typeof(ObscuredIntJsonConverter))]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        /// <summary>
        /// Only masks the value; the real type can also report tampering to
        /// ObscuredCheatingDetector, which nothing here does.
        /// </summary>
        private int currentCryptoKey;
        private int hiddenValue;

        private ObscuredInt(int value)
        {
            currentCryptoKey = CryptoKeys.NextInt();
            hiddenValue = value ^ currentCryptoKey;
        }

        private int Decrypted { get { return hiddenValue ^ currentCryptoKey; } }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.Decrypted; }

        public static ObscuredInt operator ++(ObscuredInt input) { return new ObscuredInt(input.Decrypted + 1); }
        public static ObscuredInt operator --(ObscuredInt input) { return new ObscuredInt(input.Decrypted - 1); }

        public bool Equals(ObscuredInt other) { return Decrypted == other.Decrypted; }
        public override bool Equals(object obj) { return obj is ObscuredInt && Equals((ObscuredInt)obj); }
        public override int GetHashCode() { return Decrypted.GetHashCode(); }
        public override string ToString() { return Decrypted.ToString(); }
    }

    /// <summary>A float held as its bits XOR a random per-instance key; converts to and from float implicitly.
    /// Serialised by System.Text.Json as the plain number.</summary>
    [Serializable]
    [JsonConverter(typeof(ObscuredFloatJsonConverter))]
    public struct ObscuredFloat : IEquatable<ObscuredFloat>
    {
        private int currentCryptoKey;
        private int hiddenValue;

        private ObscuredFloat(float value)
        {
            currentCryptoKey = CryptoKeys.NextInt();
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ currentCryptoKey;
        }

        private float Decrypted { get { return BitConverter.Int32BitsToSingle(hiddenValue ^ currentCryptoKey); } }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.Decrypted; }

        public static ObscuredFloat operator ++(ObscuredFloat input) { return new ObscuredFloat(input.Decrypted + 1f); }
        public static ObscuredFloat operator --(ObscuredFloat input) { return new ObscuredFloat(input.Decrypted - 1f); }

        public bool Equals(ObscuredFloat other) { return Decrypted.Equals(other.Decrypted); }
        public override bool Equals(object obj) { return obj is ObscuredFloat && Equals((ObscuredFloat)obj); }
        public override int GetHashCode() { return Decrypted.GetHashCode(); }
        public override string ToString() { return Decrypted.ToString(); }
    }

    internal static class CryptoKeys
    {
        internal static int NextInt()
        {
            int k;
            do { k = Random.Shared.Next(int.MinValue, int.MaxValue); } while (k == 0);
            return k;
        }
    }

    internal sealed class ObscuredIntJsonConverter : JsonConverter<ObscuredInt>
    {
        public override ObscuredInt Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return reader.GetInt32();
        }

        public override void Write(Utf8JsonWriter writer, ObscuredInt value, JsonSerializerOptions options)
        {
            writer.WriteNumberValue((int)value);
        }
    }

    internal sealed class ObscuredFloatJsonConverter : JsonConverter<ObscuredFloat>
    {
        public override ObscuredFloat Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return reader.GetSingle();
        }

        public override void Write(Utf8JsonWriter writer, ObscuredFloat value, JsonSerializerOptions options)
        {
            writer.WriteNumberValue((float)value);
        }
    }
}
