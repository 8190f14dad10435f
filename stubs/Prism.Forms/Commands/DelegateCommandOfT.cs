// Stand-in for Prism.Commands.DelegateCommand<T> (Prism.Forms): an ICommand running an action with the command
// parameter, whose CanExecute follows the bool property given to ObservesCanExecute, read each time it is asked.
using System;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _executeMethod;
        private Func<bool> _canExecuteMethod = () => true;

        public DelegateCommand(Action<T> executeMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(T parameter)
        {
            _executeMethod(parameter);
        }

        public bool CanExecute(T parameter)
        {
            return _canExecuteMethod();
        }

        /// <summary>CanExecute answers with the current value of the given property.</summary>
        public DelegateCommand<T> ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            _canExecuteMethod = canExecuteExpression.Compile();
            RaiseCanExecuteChanged();
            return this;
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        bool ICommand.CanExecute(object parameter) => CanExecute(Cast(parameter));

        void ICommand.Execute(object parameter) => Execute(Cast(parameter));

        private static T Cast(object parameter) => parameter == null ? default(T) : (T)parameter;
    }
}
