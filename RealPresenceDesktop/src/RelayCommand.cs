using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using RealPresenceDesktop.Utilities;
using System.Diagnostics;

namespace RealPresenceDesktop
{
    /// <summary>
    /// The following is to transform your click event to a command
    /// link add <Button Height="23" Content="Button" Width="75" 
    /// Command="{Binding Command}"/>
    /// in the MainWindow xaml to MainWindow.DataContext
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        public RelayCommand(Action<object> execute) : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // execute is required; only canExecute may be null.
            if (execute == null) throw new ArgumentNullException("execute");
            _execute = execute;
            _canExecute = canExecute;
        }

        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            // A null predicate means the command can always run.
            return _canExecute == null || _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged
        {
            // Handlers go to the static CommandManager.RequerySuggested, so WPF requeries
            // CanExecute on its own input events; there is no way to raise this for one command.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            _execute(parameter);
        }
    }
}
