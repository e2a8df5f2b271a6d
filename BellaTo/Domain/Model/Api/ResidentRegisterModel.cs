using System;

namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// A resident's sign-up; the tenancy fields are asked in a multifamily building.
    /// </summary>
    public class ResidentRegisterModel : RegisterModelBase
    {
        public DateTimeOffset? MovedIn { get; set; }
        public DateTimeOffset? LeaseExpires { get; set; }
        public string BuildingChooseReason { get; set; }
        public string Apt { get; set; }

        public override void Clear()
        {
            base.Clear();
            MovedIn = null;
            LeaseExpires = null;
            BuildingChooseReason = null;
            Apt = null;
        }
    }
}
