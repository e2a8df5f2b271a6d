/*
 * Groups the links and actions on a building tab, one BuildingService per entry, each with a Uri,
 * a SendLink and an IsActive flag. The class has no logic and no defaults, so any entry left
 * unfilled by the code that builds it stays null. Readers must check for null as well as IsActive
 * before using an entry. Miscellaneous1 to Miscellaneous6 are numbered slots with the same shape
 * as the named entries.
 */
namespace BellaTo.Domain
{
    public class MyBuildingTab
    {
        public BuildingService Maintenance { get; set; }
        public BuildingService PayRent { get; set; }
        public BuildingService OnlineFeedback { get; set; }
        public BuildingService ReferFriend { get; set; }
        public BuildingService RegisterGuest { get; set; }
        public BuildingService Perks { get; set; }
        public BuildingService FAQs { get; set; }
        public BuildingService Rewards { get; set; }
        public BuildingService Parking { get; set; }
        public BuildingService FollowUsFacebook { get; set; }
        public BuildingService FollowUsInstagram { get; set; }
        public BuildingService FollowUsTwitter { get; set; }
        public BuildingService Amenities { get; set; }
        public BuildingService CommunityGuidelines { get; set; }
        public BuildingService ResidentGuide { get; set; }
        public BuildingService MoveInChecklist { get; set; }
        public BuildingService ImportantNumbers { get; set; }
        public BuildingService AmenityReservation { get; set; }
        public BuildingService Nearby { get; set; }
        public BuildingService RentersInsurance { get; set; }
        public BuildingService LeaseRenewal { get; set; }
        public BuildingService FeedbackToManagement { get; set; }
        public BuildingService AmenityReservationMail { get; set; }
        public BuildingService LeaseRenewalMail { get; set; }
        public BuildingService LyftDiscount { get; set; }
        public BuildingService UberDiscount { get; set; }
        public BuildingService GrubHubDiscount { get; set; }
        public BuildingService BikeShare { get; set; }
        public BuildingService SubmitEventPictures { get; set; }
        /// <summary>
        /// Despite the Url suffix, this is a full BuildingService like SubmitEventPictures, not a
        /// bare string.
        /// </summary>
        public BuildingService SubmitEventPicturesUrl { get; set; }
        public BuildingService LocalEvents { get; set; }
        public BuildingService FlamingoRewards { get; set; }
        public BuildingService WhoIsFlamingo { get; set; }
        public BuildingService MessageCommunityTeam { get; set; }

        /// <summary>
        /// The six numbered slots have no meaning in this class; what each one shows depends
        /// entirely on the data loaded into it.
        /// </summary>
        public BuildingService Miscellaneous1 { get; set; }

        public BuildingService Miscellaneous2 { get; set; }

        public BuildingService Miscellaneous3 { get; set; }

        public BuildingService Miscellaneous4 { get; set; }

        public BuildingService Miscellaneous5 { get; set; }

        public BuildingService Miscellaneous6 { get; set; }

        public BuildingService GuestParking { get; set; }
        }
}
