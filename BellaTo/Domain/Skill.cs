/*
 * Defines a selectable skill with a toggle command, and a list of skills with a heading for
 * grouped display.
 */
using BellaTo.Utils.Enums;
using Prism.Commands;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Windows.Input;

namespace BellaTo.Domain
{
    public class Skill : BindableBase
    {
        bool _isChoosen;
        public Skill(SkillEnum skillEnum, string name) 
        {
            Enum = skillEnum;
            Name = name;
        }

        public string Name { get; set; }
        public SkillEnum Enum { get; set; }
        public bool IsChoosen { get => _isChoosen; set => SetProperty(ref _isChoosen, value); }
        /// <summary>
        /// The expression body builds a new DelegateCommand on every read; each one flips
        /// IsChoosen, which notifies bindings through SetProperty.
        /// </summary>
        public ICommand ChangeIsChoosenCommand =>
            new DelegateCommand(() => IsChoosen = !IsChoosen);
    }

    public class SkillsList : List<Skill>
    {
        public SkillsList(params Skill[] skills) : base(skills)
        {
        }

        public string Heading { get; set; }
        /// <summary>
        /// Returns the list itself, so a binding to Skills sees the same items and changes as the
        /// list.
        /// </summary>
        public List<Skill> Skills => this;
    }
}
