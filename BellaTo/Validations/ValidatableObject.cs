/*
 * Wraps one bindable value together with its list of rules. Validate runs every rule against Value
 * and sets IsValid, and when asked it copies the messages of the failing rules into Errors.
 */
using System.Collections.Generic;
using System.Linq;
using Prism.Mvvm;

namespace BellaTo.Validations
{
    public class ValidatableObject<T> : BindableBase, IValidity
    {
        private List<string> _errors;
        private T _value;
        private bool _isValid;

        public ValidatableObject()
        {
            _isValid = true;
            _errors = new List<string>();
            Validations = new List<IValidationRule<T>>();
        }

        public List<IValidationRule<T>> Validations { get; }

        public List<string> Errors
        {
            get => _errors;
            set
            {
                SetProperty(ref _errors, value);
            }
        }

        public T Value
        {
            get => _value;
            set
            {
                SetProperty(ref _value, value);
            }
        }

        public bool IsValid
        {
            get => _isValid;
            set
            {
                SetProperty(ref _isValid, value);
            }
        }

        public bool Validate(bool setErrors = false)
        {
            // The list is cleared in place, a change SetProperty cannot detect, so the
            // notification is raised by hand. Without setErrors the old messages vanish and no new
            // ones replace them.
            Errors.Clear();

            RaisePropertyChanged(nameof(Errors));

			// The query is deferred: ToList and Any each run the rules, so a rule's Check can run
			// twice. Each message is read right after its own Check, so a message that Check sets
			// is the one collected.
			var errors =  Validations.Where(v => !v.Check(Value)).Select(v => v.ValidationMessage);

			if (setErrors)
			{

				Errors = errors.ToList();
			}

			IsValid = !errors.Any();

            return IsValid;
        }
    }
}
