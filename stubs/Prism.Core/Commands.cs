// Stands in for Prism.Core's commands (namespace Prism.Commands): only what the project calls.
namespace Prism.Commands
{
    using System;
    using System.Windows.Input;
    using Prism.Common;

    /// <summary>
    /// Base of the delegate commands: an <see cref="ICommand"/> that can always execute.
    /// </summary>
    public abstract class DelegateCommandBase : ICommand
    {
        /// <inheritdoc/>
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Raises <see cref="CanExecuteChanged"/>, so bound controls ask again.
        /// </summary>
        public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        bool ICommand.CanExecute(object parameter) => true;

        void ICommand.Execute(object parameter) => Execute(parameter);

        /// <summary>
        /// Runs the command with a parameter from a binding.
        /// </summary>
        /// <param name="parameter">The command parameter.</param>
        protected abstract void Execute(object parameter);
    }

    /// <summary>
    /// A command running an action.
    /// </summary>
    public class DelegateCommand : DelegateCommandBase
    {
        private readonly Action _executeMethod;

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateCommand"/> class.
        /// </summary>
        /// <param name="executeMethod">The action run on execution.</param>
        public DelegateCommand(Action executeMethod)
        {
            _executeMethod = executeMethod;
        }

        /// <summary>
        /// Runs the action.
        /// </summary>
        public void Execute() => _executeMethod();

        /// <summary>
        /// Tells whether the command can run (always true: no predicate is given).
        /// </summary>
        /// <returns>True.</returns>
        public bool CanExecute() => true;

        /// <inheritdoc/>
        protected override void Execute(object parameter) => Execute();
    }

    /// <summary>
    /// A command running an action with a typed parameter.
    /// </summary>
    /// <typeparam name="T">The parameter type.</typeparam>
    public class DelegateCommand<T> : DelegateCommandBase
    {
        private readonly Action<T> _executeMethod;

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegateCommand{T}"/> class.
        /// </summary>
        /// <param name="executeMethod">The action run on execution.</param>
        public DelegateCommand(Action<T> executeMethod)
        {
            _executeMethod = executeMethod;
        }

        /// <summary>
        /// Runs the action with <paramref name="parameter"/>.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        public void Execute(T parameter) => _executeMethod(parameter);

        /// <summary>
        /// Tells whether the command can run (always true: no predicate is given).
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>True.</returns>
        public bool CanExecute(T parameter) => true;

        /// <inheritdoc/>
        protected override void Execute(object parameter) => Execute(ParametersBase.ConvertValue<T>(parameter));
    }
}
