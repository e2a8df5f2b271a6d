// Stand-in for Prism.Core (not served here): DelegateCommand and DelegateCommand<T>, the ICommand the view models build.
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows.Input;

namespace Prism.Commands
{
    public class DelegateCommand : ICommand
    {
        readonly Action _executeMethod;
        Func<bool> _canExecuteMethod;

        public DelegateCommand(Action executeMethod) : this(executeMethod, () => true)
        {
        }

        public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
            _canExecuteMethod = canExecuteMethod ?? throw new ArgumentNullException(nameof(canExecuteMethod));
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// CanExecuteChanged is raised only through ObservesCanExecute, since this stub has no
        /// RaiseCanExecuteChanged, which Prism's DelegateCommand offers.
        /// </summary>
        public bool CanExecute(object parameter) => _canExecuteMethod();

        public void Execute(object parameter) => _executeMethod();

        /// <summary>
        /// CanExecute becomes the value of the property the expression reads, and CanExecuteChanged is
        /// raised whenever its owner reports that property changed.
        /// </summary>
        public DelegateCommand ObservesCanExecute(Expression<Func<bool>> canExecuteExpression)
        {
            _canExecuteMethod = canExecuteExpression.Compile();
            // Only the owner directly before the last member is watched; Prism also watches each
            // object along a property chain such as () => A.B.
            var member = (MemberExpression)canExecuteExpression.Body;
            var owner = Expression.Lambda(member.Expression).Compile().DynamicInvoke() as INotifyPropertyChanged;
            if (owner != null)
                owner.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == member.Member.Name || string.IsNullOrEmpty(e.PropertyName))
                        CanExecuteChanged?.Invoke(this, EventArgs.Empty);
                };
            return this;
        }
    }

    public class DelegateCommand<T> : ICommand
    {
        readonly Action<T> _executeMethod;

        public DelegateCommand(Action<T> executeMethod)
        {
            _executeMethod = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
        }

        /// <summary>
        /// Handlers are dropped here, unlike Prism, whose DelegateCommand&lt;T&gt; keeps them and
        /// can raise them.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter) => _executeMethod((T)parameter);
    }
}
