// Stand-in for the IntX big-integer library (namespace Oyster.Math), which the package registry
// does not serve. It holds only the members Valletor calls and hands the arithmetic on to
// System.Numerics.BigInteger.
using System.Numerics;

namespace Oyster.Math
{
    public sealed class IntX
    {
        private readonly BigInteger _value;

        private IntX(BigInteger value)
        {
            _value = value;
        }

        public static implicit operator IntX(int value)
        {
            return new IntX(value);
        }

        public static IntX operator *(IntX a, IntX b)
        {
            return new IntX(a._value * b._value);
        }

        public static IntX operator -(IntX a, IntX b)
        {
            return new IntX(a._value - b._value);
        }

        public static IntX operator /(IntX a, IntX b)
        {
            return new IntX(a._value / b._value);
        }

        public static bool operator <(IntX a, IntX b)
        {
            return a._value < b._value;
        }

        public static bool operator >(IntX a, IntX b)
        {
            return a._value > b._value;
        }

        public static bool operator ==(IntX a, IntX b)
        {
            if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
                return ReferenceEquals(a, b);
            return a._value == b._value;
        }

        public static bool operator !=(IntX a, IntX b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            IntX other = obj as IntX;
            return !ReferenceEquals(other, null) && _value == other._value;
        }

        public override int GetHashCode()
        {
            return _value.GetHashCode();
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }
}
