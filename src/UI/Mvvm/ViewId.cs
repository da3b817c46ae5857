/*
 * Identifies a view by a string; as a value object, two ViewIds with equal strings compare equal
 * and hash alike.
 */
using Veldevik.Common;

namespace Veldevik.ExtensibilityStudio.ProjectConverter.UI.Mvvm
{
    internal class ViewId : ValueObject<ViewId>
    {
        private readonly string id;

        public ViewId(string id)
        {
            this.id = id;
        }

        public override string ToString() => this.id;

        protected override bool EqualsCore(ViewId other) => this.id == other.id;

        protected override int GetHashCodeCore() => this.id.GetHashCode();
    }
}
