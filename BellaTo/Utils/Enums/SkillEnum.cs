/*
 * Skills and service kinds. Each member can carry display text through the Description attribute
 * from BellaTo.Utils.Extensions. Members without the attribute, such as Yoga, Pilates, Comedy and
 * Moving, carry no text of their own. Values are implicit and count up from Yoga as 0, then
 * YogaChair as 1 and Pilates as 2, so inserting or reordering members shifts every later number.
 */
using BellaTo.Utils.Extensions;

namespace BellaTo.Utils.Enums
{
    public enum SkillEnum
    {        
        Yoga,
        [Description("Yoga, Chair")]
        YogaChair,
        Pilates,
        [Description("Tai Chi")]
        TaiChi,
        Meditation,
        /// <summary>
        /// OtherMindbody has the same text, so the description alone cannot tell these two members
        /// apart.
        /// </summary>
        [Description("Mindbody")]
        WorkshopMindbody,
        [Description("Fitness")]
        WorkshopGroupFitness,
        /// <summary>
        /// OtherDanceFitness has the same text, so a lookup from text back to a member finds two
        /// matches.
        /// </summary>
        [Description("Dance Fitness")]
        WorkshopDanceFitness,
        [Description("Special Fitness")]
        WorkshopSpecialFitness,
        Bootcamp,
        [Description("Circuit Training")]
        CircuitTraining,
        Kickboxing,
        [Description("HIIT")]
        HIIT,
        Zumba,
        [Description("WERQ")]
        Werq,
        Barre,
        [Description("Yoga Sculpt")]
        YogaSculpt,
        [Description("Aquatic Fitness")]
        AquaticFitness,
        [Description("Indoor Cycling")] 
        IndoorCycling,
        [Description("PiYo")]
        PiYo,
        [Description("Yoga Bootcamp")]
        YogaBootcamp,
        [Description("Yoga HIIT")]
        YogaHIIT,
        /// <summary>
        /// This text differs from the member name, so any screen must go through the description to
        /// show it.
        /// </summary>
        [Description("In-Home Massage")]
        Massages,
        [Description("Cooking Class")]
        CookingClass,
        [Description("Cooking Demo")]
        CookingDemo,
        [Description("Casino Party")]
        CasinoParty,
        [Description("Food, Catering, or Reception")]
        Food,
        [Description("Wine & Paint")]
        WineAndPaint ,
        [Description("Wine, Beer or Other Tasting")]
        Wine,
        [Description("Cocktail Making")]
        CocktailMaking ,
        [Description("Pool Party")]
        PoolParty,
        [Description("Holiday Party")]
        HolidayParty,
        [Description("Pet Event")]
        PetEvent,
        Comedy,
        Magician,
        [Description("Live Dj")]
        LiveDj,
        [Description("Live Band")]
        LiveBand,
        [Description("Self-Defense")]
        SelfDefense,
        [Description("Health Wellness")]
        OtherHealthWellness,
        [Description("Mindbody")]
        OtherMindbody ,
        [Description("Group Fitness")]
        OtherGroupFitness,
        [Description("Dance Fitness")]
        OtherDanceFitness ,
        [Description("Speciality Fitness")]
        OtherSpecialityFitness ,
        [Description("Social")]
        OtherSocial,
        [Description("Entertainer")]
        OtherEntertainer ,
        /// <summary>
        /// Other has no attribute, unlike the Other-prefixed members above, which each carry a
        /// category label.
        /// </summary>
        Other,
        [Description("Personal Training")]
        PersonalTraining,
        [Description("Small Group Training")]
        SmallGroupTraining,
        [Description("Private Chef")]
        PrivateChef,
        [Description("Private 1on1 Yoga")]
        Private1on1Yoga,
        [Description("Beauty Services - Manicure/Pedicure")]
        BeautyServicesManicurePedicure,
        /// <summary>
        /// The apostrophe here is the typographic character, not the ASCII one, so text compared
        /// with typed input that uses a straight apostrophe will not match.
        /// </summary>
        [Description("Beauty Services - Women’s Hair")]
        BeautyServicesWomensHair,
        [Description("Beauty Services - Men’s Hair")]
        BeautyServicesMensHair,
        [Description("Beauty Services - Threading")]
        BeautyServicesThreading,
        [Description("Beauty Services - Facials")]
        BeautyServicesFacials,
        [Description("Heavy Lifting")]
        HeavyLifting,
        [Description("Pet Grooming")]
        PetGrooming,
        [Description("Pet Sitting")]
        PetSitting,
        [Description("Furniture Assembly")]
        FurnitureAssembly,
        [Description("Dog Walking")]
        DogWalking,
        [Description("House Cleaning")]
        HouseCleaning,
        [Description("Car Detailing")]
        CarDetailing,
        Moving,
        [Description("TV Mounting")]
        TVMounting,
        [Description("Laundry/Dry Cleaning")]
        LaundryDryCleaning
    }
}
