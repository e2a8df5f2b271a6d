/*
 * Represents one selectable complaint reason for a content item; Reason, IsChoosen and OtherReason
 * notify bound views through SetProperty when their values change.
 */
using Prism.Mvvm;

namespace BellaTo.Domain.Model.Domain
{
    public class Complaint : BindableBase
    {
        /// <summary>
        /// Id and ContentId are plain auto-properties and raise no notifications.
        /// </summary>
        public string Id { get; set; }
        public string ContentId { get; set; }

        private string _reason;
        public string Reason
        {
            get { return _reason; }
            set { SetProperty(ref _reason, value); }
        }

        private bool _isChoosen;
        public bool IsChoosen
        {
            get { return _isChoosen; }
            set { SetProperty(ref _isChoosen, value); }
        }

        private string _otherReason;
        public string OtherReason
        {
            get { return _otherReason; }
            set { SetProperty(ref _otherReason, value); }
        }

    }
}
