/*
 * Holds an immutable label and value pair whose equality ignores case and the value's type.
 */
using Infrastructure.Extensions;

namespace Desktop.Common.DynGui.GuiElements {
    public class MultiValueViewModel {
        public MultiValueViewModel(string label, object value) {
            Label = label;
            Value = value;
        }

        public string Label { get; }

        public object Value { get; }

        #region Overrides of Object

        /// <inheritdoc />
        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }
            if (ReferenceEquals(this, obj))
                return true;
            // An exact type match is required, so an instance of a derived class never equals this
            // one.
            if (obj.GetType() != this.GetType()) {
                return false;
            }
            return Equals((MultiValueViewModel) obj);
        }

        private bool Equals(MultiValueViewModel multiValueVm) {
            if (!Label.TechnicalEquals(multiValueVm.Label))
                return false;

            // Values are compared by their ToString text, with null treated as empty, so the int 5
            // equals the string "5" and null equals "".
            string thisValue = Value != null ? Value.ToString() : string.Empty;
            string compareValue = multiValueVm.Value != null ? multiValueVm.Value.ToString() : string.Empty;
            return string.Equals(thisValue, compareValue, System.StringComparison.InvariantCultureIgnoreCase);
        }

        /// <inheritdoc />
        public override int GetHashCode() {
            // Hashes only the value, using the same comparer as Equals, so equal instances get
            // equal codes; the label is left out.
            string value = Value != null ? Value.ToString() : string.Empty;
            return System.StringComparer.InvariantCultureIgnoreCase.GetHashCode(value);
        }

        #endregion
    }
}
