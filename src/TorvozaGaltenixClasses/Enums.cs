/*
 * Enumerations for save outcomes, value field kinds and the firm roles used in component imports.
 */
using System;

namespace Torvoza.Galtenix.Classes
{
    public enum SaveResult
    {
        NO_CHANGES = 0,
        SAVE_SUCCESS = 1,
        SAVE_FAILURE = 2,
        // The names the importers use for the same results.
        NoChanges = NO_CHANGES,
        Changed = SAVE_SUCCESS,
        /// <summary>
        /// Changed and NewData both equal SAVE_SUCCESS (1), so the two cannot be told apart at run
        /// time.
        /// </summary>
        NewData = SAVE_SUCCESS,
        Error = SAVE_FAILURE
    }

    public enum ValueFieldType
    {
        Text = 0,
        Numeric = 1,
        Integer = 2,
        Combobox = 3,
        EditableCombobox = 4,
        DateTime = 5,
        Separator = 6
    }

    public enum TdbComponentImportFirmAttributeType
    {
        SUPPLIER = 0,
        MANUFACTURER = 1
    }
}
