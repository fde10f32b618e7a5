namespace Infrastructure
{
    /// <summary>
    /// Data type of a DynGui field; stored in the type column of the *_field tables as a one
    /// letter code (see FieldDataTypeHelper). Several names stand for the same type.
    /// </summary>
    public enum FieldDataType
    {
        Unknown = 0,

        /// <summary>Single line text, code C.</summary>
        Text,

        /// <summary>Yes/no, code l.</summary>
        Boolean,

        /// <summary>Number, code N.</summary>
        Float,

        /// <summary>Choice from the data enum (radio buttons or combo box), code R.</summary>
        Integer,

        /// <summary>Date, code P.</summary>
        DateTime,

        /// <summary>Multi-line text, code D.</summary>
        Memo,

        /// <summary>Formatted (rich) text, code X.</summary>
        Crypt,

        /// <summary>Decimal number, code d.</summary>
        Decimal,

        /// <summary>Button, code B.</summary>
        Button,

        /// <summary>Guide text shown in the form, no value; code G.</summary>
        Guide,

        /// <summary>Property value whose type is not chosen yet (new fields), code V.</summary>
        PropVal,

        /// <summary>The shape of a room (a standard room description drawn as a shape).</summary>
        RoomShape,

        LOGICFIELD = Boolean,
        NUMBERFIELD = Float,
        TEXTAREA = Crypt,

        /// <summary>The type other fields refer to in their enabled/disabled-by entries (yes/no).</summary>
        ReferenceData = Boolean,

        /// <summary>A choice from the data enum, whose gui number picks the control (6 and up: list box).</summary>
        SimpleDataType = Integer,

        /// <summary>The old type of a field whose type has not been changed since it was read.</summary>
        MigratedDataType = Unknown,

        // The names the legacy integrity rules (029) use.
        Logic = Boolean,
        Numeric = Float,
        Options = Integer,
        Radioselector = Integer,

        // The names the WPF form drawer (033 DynGui) uses.
        LabelText = Decimal,
        Flag = Boolean,
        MultiLineString = Memo,
        RichText = Crypt,
        Quantity = Integer,
        Date = DateTime,
        Time = DateTime,

        // The names the legacy layout editor (013 DynamicTabWindowEditor) uses.
        BooleanField = Boolean,
        FormatText = Decimal,
        Number = Float,
        CommentField = Text,
        RadioButton = Integer,
        PushButton = Button,
        DatePicker = DateTime,

        /// <summary>Multi-line text shown on yellow that the form does not let the user change.</summary>
        MultiLineStringImmutable = 13,

        /// <summary>A button that shows a text of its own.</summary>
        BtnText = 14,

        /// <summary>A colour.</summary>
        Color = 15,
    }
}
