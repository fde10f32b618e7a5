namespace Frontend.Controls.WPF.RichTextControl
{
    /// <summary>
    /// How RichTextBoxControl treats line breaks: SingleLine drops them; MultiLine keeps them
    /// (less a trailing one) and grows with its text; SimpleMultiLine keeps them at a fixed size.
    /// </summary>
    public enum RichTextBoxMode
    {
        SingleLine,
        MultiLine,
        SimpleMultiLine
    }
}
