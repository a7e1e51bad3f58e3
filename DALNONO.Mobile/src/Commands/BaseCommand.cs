using System;
using System.Windows.Input;

namespace DALNONO.Mobile.Commands
{
    /// <summary>
    /// A command that can always run unless a subclass says otherwise.
    /// </summary>
    public abstract class BaseCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public virtual bool CanExecute(object parameter)
        {
            return true;
        }

        public abstract void Execute(object parameter);
    }
}
