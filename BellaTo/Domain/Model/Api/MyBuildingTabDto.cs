/*
 * Groups a building's configurable links into named slots, each a BuildingServiceDto with its URI,
 * send link and IsActive flag. It arrives as BuildingDto.MyBuildingTab, so a building without the
 * tab leaves it null, and any slot missing from the reply is null too, which readers must check
 * before they read IsActive. The slots do not depend on each other: no property here is derived
 * from another, and each slot is switched on or off by its own flag.
 */
namespace BellaTo.Domain.Model.Api
{
    /// <summary>
    /// The building's link slots, named as MyBuildingTab names them.
    /// </summary>
    public class MyBuildingTabDto
    {
        /// <summary>
        /// Maintenance, PayRent and the slots after it are one property per link; adding a link
        /// means adding a slot here.
        /// </summary>
        public BuildingServiceDto Maintenance { get; set; }
        public BuildingServiceDto PayRent { get; set; }
        public BuildingServiceDto OnlineFeedback { get; set; }
        public BuildingServiceDto ReferFriend { get; set; }
        public BuildingServiceDto RegisterGuest { get; set; }
        public BuildingServiceDto Perks { get; set; }
        public BuildingServiceDto FAQs { get; set; }
        public BuildingServiceDto Rewards { get; set; }
        /// <summary>
        /// Parking is a link slot of its own, apart from the Parking note in BuildingInfoDto and
        /// from GuestParking.
        /// </summary>
        public BuildingServiceDto Parking { get; set; }
        public BuildingServiceDto FollowUsFacebook { get; set; }
        public BuildingServiceDto FollowUsInstagram { get; set; }
        public BuildingServiceDto FollowUsTwitter { get; set; }
        public BuildingServiceDto Amenities { get; set; }
        public BuildingServiceDto CommunityGuidelines { get; set; }
        public BuildingServiceDto ResidentGuide { get; set; }
        public BuildingServiceDto MoveInChecklist { get; set; }
        public BuildingServiceDto ImportantNumbers { get; set; }
        public BuildingServiceDto AmenityReservation { get; set; }
        public BuildingServiceDto Nearby { get; set; }
        public BuildingServiceDto RentersInsurance { get; set; }
        public BuildingServiceDto LeaseRenewal { get; set; }
        public BuildingServiceDto FeedbackToManagement { get; set; }
        /// <summary>
        /// The Mail slots sit beside AmenityReservation and LeaseRenewal as separate slots, each
        /// with its own URI and IsActive.
        /// </summary>
        public BuildingServiceDto AmenityReservationMail { get; set; }
        public BuildingServiceDto LeaseRenewalMail { get; set; }
        public BuildingServiceDto LyftDiscount { get; set; }
        public BuildingServiceDto UberDiscount { get; set; }
        public BuildingServiceDto GrubHubDiscount { get; set; }
        public BuildingServiceDto BikeShare { get; set; }
        /// <summary>
        /// SubmitEventPictures and SubmitEventPicturesUrl are two independent slots; nothing here
        /// makes one follow the other.
        /// </summary>
        public BuildingServiceDto SubmitEventPictures { get; set; }
        public BuildingServiceDto SubmitEventPicturesUrl { get; set; }
        public BuildingServiceDto LocalEvents { get; set; }
        public BuildingServiceDto FlamingoRewards { get; set; }
        public BuildingServiceDto WhoIsFlamingo { get; set; }
        public BuildingServiceDto MessageCommunityTeam { get; set; }
        /// <summary>
        /// Six slots, Miscellaneous1 to Miscellaneous6, carry no fixed topic in this type.
        /// </summary>
        public BuildingServiceDto Miscellaneous1 { get; set; }
        public BuildingServiceDto Miscellaneous2 { get; set; }
        public BuildingServiceDto Miscellaneous3 { get; set; }
        public BuildingServiceDto Miscellaneous4 { get; set; }
        public BuildingServiceDto Miscellaneous5 { get; set; }
        public BuildingServiceDto Miscellaneous6 { get; set; }
        /// <summary>
        /// GuestParking is a slot separate from Parking.
        /// </summary>
        public BuildingServiceDto GuestParking { get; set; }
    }
}
