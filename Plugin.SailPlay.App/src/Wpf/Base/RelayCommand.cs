/*
 * Adapts delegates to ICommand for WPF buttons. All the parameterless and typed constructors end
 * in the Action<object> and Func<object, bool> pair. CanExecuteChanged is forwarded to
 * CommandManager.RequerySuggested, so RaiseCanExecuteChanged makes WPF requery every command, not
 * just this one.
 */
namespace Plugin.SailPlay.App.Wpf.Base
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Команда, передающая выполнение делегатам
    /// </summary>
    public class RelayCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public RelayCommand(Action<object> execute) : this(execute, null)
        {
        }

        public RelayCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public RelayCommand(Action execute) : this(_ => execute(), null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute) : this(_ => execute(), _ => canExecute())
        {
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <summary>
        /// With no canExecute delegate, the command is always enabled.
        /// </summary>
        public bool CanExecute(object parameter) => _canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter) => _execute(parameter);

        /// <summary>
        /// Просит представление заново проверить доступность команд
        /// </summary>
        public void RaiseCanExecuteChanged() => CommandManager.InvalidateRequerySuggested();
    }

    /// <summary>
    /// Команда с типизированным параметром
    /// </summary>
    public class RelayCommand<T> : RelayCommand
    {
        /// <summary>
        /// The parameter is cast to T only when the command runs, so a parameter that is not a T
        /// throws at that point.
        /// </summary>
        public RelayCommand(Action<T> execute, Func<T, bool> canExecute)
            : base(parameter => execute((T)parameter), parameter => canExecute((T)parameter))
        {
        }
    }
}
