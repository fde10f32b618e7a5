namespace Infrastructure.DynGUI
{
    /// <summary>How a DynGui field (or a flag holding such fields) is marked in the form.</summary>
    public enum MarkType
    {
        None = 0,

        /// <summary>The value was changed by a logged change.</summary>
        Change,

        /// <summary>The value was set on the item itself and overrides the standard.</summary>
        Manual,

        /// <summary>The value comes from the zone the item belongs to.</summary>
        Zone,

        /// <summary>The value was edited and is not saved yet.</summary>
        Changed,

        /// <summary>The selected items hold different values.</summary>
        Conflicting,

        Warning,

        /// <summary>The value is inherited from the parent item (derived data).</summary>
        Derived,

        /// <summary>Every value of the element was changed.</summary>
        ALL_VALUES_CHANGED,

        /// <summary>The element holds an invalid entry.</summary>
        Error,

        // The names the legacy (X#) classes use for the marks above.
        OFF = None,
        Normal = None,
        VALUE_CHANGED = Changed,
        VALUE_ZONE = Zone,
        Overwritten = Manual,

        // The legacy form elements (013) mark with these too.

        /// <summary>The field is marked (e.g. found by a search).</summary>
        Mark,

        /// <summary>The field's value was deleted.</summary>
        Deleted,

        /// <summary>The value was saved.</summary>
        PostSaveOK,

        /// <summary>Saving the value failed.</summary>
        PostSaveError,

        /// <summary>The value is the standard value.</summary>
        Standard,

        /// <summary>The field must be filled in.</summary>
        MarkNecessary,

        /// <summary>The field can't be filled in.</summary>
        MarkImpossible,

        NotMarked = None,
        MarkWarning = Warning,
        MARK_OK = None,
        MARK_INVALID = Error,
        // The TDB bulk edit marks a field that must be filled in, or may be.
        Mandatory = MarkNecessary,
        Optional = None,
    }
}
