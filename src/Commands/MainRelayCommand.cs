/*
 * A RelayCommand over MainWindow that can run only while the window's view model is online, with a
 * static registry so every instance can be re-queried at once.
 */
using ReadyShipper.Windows.Main;
using System;
using System.Collections.Concurrent;

namespace ReadyShipper.Commands
{
    public class MainRelayCommand : RelayCommand<MainWindow>
    {
        private static readonly ConcurrentBag<MainRelayCommand> _allCommands = [];

        public MainRelayCommand(Action<MainWindow> execute) : this(execute, o => true)
        {
        }

        public MainRelayCommand(Action<MainWindow> execute, Predicate<MainWindow> canExecute) : base(execute, canExecute)
        {
            // Each instance joins the static bag that RaiseCanExecuteChangedForAllCommands walks,
            // passing the window as sender.
            _allCommands.Add(this);
        }

        protected override bool CanBeExecuted(object? parameter)
        {
            // A parameter that is not a MainWindow, or an offline view model, disables the command
            // before the predicate runs.
            return parameter is MainWindow w && w.ViewModel.IsOnline && base.CanBeExecuted(w);
        }

        public static void RaiseCanExecuteChangedForAllCommands(MainWindow target)
        {
            foreach (MainRelayCommand command in _allCommands)
            {
                command.RaiseCanExecuteChanged(target);
            }
        }
    }
}
