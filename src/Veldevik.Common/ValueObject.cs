/*
 * Base for types compared by value: subclasses supply EqualsCore and GetHashCodeCore, and Equals
 * and both operators route through them. Two nulls are equal, and null against non-null is
 * unequal.
 */
namespace Veldevik.Common
{
    internal abstract class ValueObject<T>
        where T : ValueObject<T>
    {
        public static bool operator ==(ValueObject<T> left, ValueObject<T> right) => left is null ? right is null : left.Equals(right);

        public static bool operator !=(ValueObject<T> left, ValueObject<T> right) => !(left == right);

        public override bool Equals(object obj) => obj is T other && this.EqualsCore(other);

        public override int GetHashCode() => this.GetHashCodeCore();

        protected abstract bool EqualsCore(T other);

        protected abstract int GetHashCodeCore();
    }
}
