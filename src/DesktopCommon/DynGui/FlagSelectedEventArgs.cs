/*
 * Carries the selected FlagViewModel to handlers such as FieldDataBinder.OnFlagSelected.
 */
namespace Desktop.Common.DynGui
{
    using System;

    public class FlagSelectedEventArgs : EventArgs
    {
        public FlagSelectedEventArgs(FlagViewModel result)
        {
            this.Result = result;
        }

        public FlagViewModel Result { get; private set; }
    }
}
