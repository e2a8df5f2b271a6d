/*
 * Minimal user record for lists; only IsChoosen raises change notifications, so a selection toggle
 * updates the view while the other fields do not.
 */
using Prism.Mvvm;

namespace BellaTo.Domain
{
    public class UserBase : BindableBase
    {
        public string Id { get; set; }

        public string FullName { get; set; }

        public string ImagePath { get; set; }

        public bool IsVisited { get; set; }

        bool _isChoosen;
        public bool IsChoosen { get => _isChoosen; set => SetProperty(ref _isChoosen, value); }
    }
}
