/*
 * Two ICommand implementations built from delegates: a typed one whose CanExecuteChanged is raised
 * by hand, and an untyped one that hooks WPF's CommandManager.RequerySuggested for automatic
 * re-queries.
 */
using System;
using System.Windows.Input;

namespace ReadyShipper.Commands
{
    public class RelayCommand<T>(Action<T>? execute, Predicate<T> canExecute) : ICommand
    {
        private readonly Action<T>? _execute = execute;
        private readonly Predicate<T> _canExecute = canExecute;

        public RelayCommand(Action<T> execute) : this(execute, o => true)
        {
        }

        public event EventHandler? CanExecuteChanged;

        public void RaiseCanExecuteChanged(object sender)
        {
            CanExecuteChanged?.Invoke(sender, EventArgs.Empty);
        }

        /// <summary>
        /// Subclasses override this to add conditions; the parameter is cast to T, so a parameter
        /// of another type throws InvalidCastException.
        /// </summary>
        protected virtual bool CanBeExecuted(object? parameter)
        {
            return _canExecute((T)parameter!);
        }

        bool ICommand.CanExecute(object? parameter)
        {
            return CanBeExecuted(parameter);
        }

        void ICommand.Execute(object? parameter)
        {
            _execute?.Invoke((T)parameter!);
        }
    }

    public class RelayCommand(Action? execute, Func<object, bool>? canExecute = null) : ICommand
    {

        private Action? execute = execute;

        private Func<object, bool>? canExecute = canExecute;

        public event EventHandler? CanExecuteChanged
        {
            // Handlers go straight to CommandManager.RequerySuggested, so WPF re-evaluates
            // CanExecute on its own.
            add { CommandManager.RequerySuggested += value; }

            remove { CommandManager.RequerySuggested -= value; }

        }

        public bool CanExecute(object? parameter)
        {
            // With no predicate the command is always executable; Execute ignores the parameter.
            return canExecute == null || canExecute(parameter!);
        }

        public void Execute(object? parameter)
        {
            execute?.Invoke();
        }
    }
}
