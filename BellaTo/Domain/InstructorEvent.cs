/*
 * Adds instructor-side flags to an event; NeedSub notifies bindings, but IsSubmited does not.
 */
namespace BellaTo.Domain
{
    public class InstructorEvent : Event
    {
        bool _needSub;
        public bool NeedSub
        {
            get => _needSub;
            set => SetProperty(ref _needSub, value);
        }
        public bool IsSubmited { get; set; }
    }
}
