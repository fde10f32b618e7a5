/*
 * Wraps the base delegate command so that any exception thrown while checking or running the
 * command goes to ErrorHandler.HandleException and does not propagate from here; the four
 * constructors only forward their delegates to the base.
 */
using System;
using Frontend.Infrastructure.Commands;

namespace Torvoza.Galtenix.ArchiCAD
{
    public class ACDelegateCommand : DelegateCommand
    {
        #region Constructors
        public ACDelegateCommand(Action<object> execute) : base(execute)
        {
        }

        public ACDelegateCommand(Action execute) : base(execute)
        {
        }
        
        public ACDelegateCommand(Action execute, Func<bool> canExecute) : base(execute, canExecute)
        {
        }

        public ACDelegateCommand(Action<object> execute, Predicate<object> canExecute) : base(execute, canExecute)
        {
        }
        #endregion


        #region Overrriden
        public override bool CanExecute(object parameter)
        {
            try
            {
                return base.CanExecute(parameter);
            }
            catch (Exception exception)
            {
                ErrorHandler.HandleException(exception);
            }
            // Reached only after the check threw and was handled, so a failing check reports the
            // command as unavailable.
            return false;
        }

        public override void Execute(object parameter)
        {
            try
            {
                base.Execute(parameter);
            }
            catch (Exception exception)
            {
                // HandleException throws an AddOnException for exit-type errors, so an exception
                // can still leave Execute from here.
                ErrorHandler.HandleException(exception);
            }
        }
        #endregion
    }
}
