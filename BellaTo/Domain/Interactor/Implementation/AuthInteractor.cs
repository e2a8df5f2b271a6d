/*
 * Wraps the authentication repository for sign-in, sign-up and password flows, running each
 * network call inside a delegate handed to the inherited GetResponse so the result comes back as a
 * Response. The registration methods turn a non-success HTTP status into an exception carrying the
 * response body, while ResendEmail reports the same case as false. The interactor also keeps the
 * in-progress resident and instructor registration models and a chosen profile photo, so data
 * gathered on one step can be read on a later step through the same instance. GetInstructorSkills
 * builds the grouped skill catalogue and marks the caller's current selections.
 */
using AutoMapper;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Repository.Abstract;
using BellaTo.Utils.Enums;
using Plugin.Media.Abstractions;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace BellaTo.Domain.Interactor.Implementation
{
    public class AuthInteractor : BaseInteractor, IAuthInteractor
    {
        private readonly IMapper _mapper;
        private readonly IAuthRepository _authRepository;

        /// <summary>
        /// Backing fields for the lazily created registration models; each stays null until its
        /// property is first read.
        /// </summary>
        private ResidentRegisterModel _residentRegisterModel;
        private InstructorRegisterModel _instructorRegisterModel;


        public AuthInteractor(IAuthRepository authRepository, IMapper mapper)
        {
            _mapper = mapper;
            _authRepository = authRepository;
        }

        public bool TokenExists => _authRepository.TokenExists;

        /// <summary>
        /// Creates the model on first read and returns that same instance on every later read, so
        /// fields set through one read are seen by the next for as long as this interactor lives.
        /// </summary>
        public ResidentRegisterModel ResidentRegisterModel =>
            _residentRegisterModel ?? (_residentRegisterModel = new ResidentRegisterModel());
        public InstructorRegisterModel InstructorRegisterModel =>
            _instructorRegisterModel ?? (_instructorRegisterModel = new InstructorRegisterModel());
        /// <summary>
        /// Only holds the photo between steps; the register methods take the image as a separate
        /// Stream argument, not from this property.
        /// </summary>
        public MediaFile ProfilePhotoFile { get; set; }


        public async Task<Response<LoginResponseModel>> Login(string username, string password)
        {
            return await GetResponse(async () =>
            {
                return await _authRepository.Login(username, password);
            });
        }

        /// <summary>
        /// The model goes to the repository as is, unlike RegisterInstructor, which maps to a DTO
        /// first; imageStream defaults to null and is passed through unchanged.
        /// </summary>
        public async Task<Response<bool>> RegisterResident(ResidentRegisterModel registerModel, Stream imageStream = null)
        {
            return await GetResponse(async () =>
            {
                HttpResponseMessage responseMessage = await _authRepository.RegisterResident(registerModel, imageStream);

                if (responseMessage.IsSuccessStatusCode) return true;

                // Throwing with the body text, rather than returning false, raises the server's
                // error message inside the delegate given to GetResponse.
                throw new System.Exception(await responseMessage.Content.ReadAsStringAsync());
            });
        }

        public async Task<Response<bool>> RegisterInstructor(InstructorRegisterModel registerModel, Stream imageStream = null)
        {
            return await GetResponse(async () =>
            {
                // AutoMapper needs a configured map from InstructorRegisterModel to
                // InstructorRegisterDto; without one Map throws here, before any request is sent.
                InstructorRegisterDto registerDto = _mapper.Map<InstructorRegisterDto>(registerModel);

                HttpResponseMessage responseMessage = await _authRepository.RegisterInstructor(registerDto, imageStream);

                if (responseMessage.IsSuccessStatusCode) return true;

                throw new System.Exception(await responseMessage.Content.ReadAsStringAsync());
            });
        }

        /// <summary>
        /// Returns the full skill catalogue grouped under headings, with IsChoosen set on each
        /// skill whose enum appears in selectedSkills; calling it with no arguments gives the
        /// catalogue with nothing marked.
        /// </summary>
        public List<SkillsList> GetInstructorSkills(params SkillEnum[] selectedSkills)
        {
            // Built anew on every call, so marks from an earlier call never carry over and callers
            // may change the returned objects freely. Labels such as "Workshop" and "Other" repeat
            // across groups, but each uses its own enum value, so selection is by enum and not by
            // text.
            var skills = new List<SkillsList>
            {
                new SkillsList(
                    new Skill(SkillEnum.Yoga, "Yoga"),
                    new Skill(SkillEnum.YogaChair, "Yoga, Chair"),
                    new Skill(SkillEnum.Pilates, "Pilates"),
                    new Skill(SkillEnum.TaiChi, "Tai Chi"),
                    new Skill(SkillEnum.Meditation, "Meditation"),
                    new Skill(SkillEnum.WorkshopMindbody, "Workshop"),
                    new Skill(SkillEnum.OtherMindbody, "Other"))
                {Heading = "Mindbody"},

                new SkillsList(
                    new Skill(SkillEnum.Bootcamp, "Bootcamp"),
                    new Skill(SkillEnum.CircuitTraining, "Circuit Training"),
                    new Skill(SkillEnum.Kickboxing, "KickBoxing"),
                    new Skill(SkillEnum.HIIT, "HIIT"),
                    new Skill(SkillEnum.WorkshopGroupFitness, "Workshop"),
                    new Skill(SkillEnum.OtherGroupFitness, "Other"))
                {Heading = "Group Fitness"},

                new SkillsList(
                    new Skill(SkillEnum.Zumba, "Zumba"),
                    new Skill(SkillEnum.Werq, "WERQ"),
                    new Skill(SkillEnum.Barre, "Barre"),
                    new Skill(SkillEnum.WorkshopDanceFitness, "Workshop"),
                    new Skill(SkillEnum.OtherDanceFitness, "Other"))
                {Heading = "Dance Fitness"},

                new SkillsList(
                    new Skill(SkillEnum.YogaSculpt, "Yoga Sculpt"),
                    new Skill(SkillEnum.AquaticFitness, "Aquatic Fitness"),
                    new Skill(SkillEnum.IndoorCycling, "Indoor Cycling"),
                    new Skill(SkillEnum.PiYo, "PiYo"),
                    new Skill(SkillEnum.YogaBootcamp, "Yoga Bootcamp"),
                    new Skill(SkillEnum.YogaHIIT, "Yoga HIIT"),
                    new Skill(SkillEnum.WorkshopSpecialFitness, "Workshop"),
                    new Skill(SkillEnum.SelfDefense, "Self-Defense"),
                    new Skill(SkillEnum.OtherSpecialityFitness, "Other"))
                {Heading = "Speciality Fitness"},

                new SkillsList(new Skill(SkillEnum.OtherHealthWellness, "Other")) {Heading = "Other Health Wellness"},

                new SkillsList(
                    new Skill(SkillEnum.CookingClass, "Cooking Class"),
                    new Skill(SkillEnum.CookingDemo, "Cooking Demo"))
                {Heading = "Chef Services"},

                new SkillsList(
                    new Skill(SkillEnum.CasinoParty, "Casino Party"),
                    new Skill(SkillEnum.Food, "Food, Catering, or Reception"),
                    new Skill(SkillEnum.WineAndPaint, "Wine & Paint"),
                    new Skill(SkillEnum.Wine, "Wine, Beer or Other Tasting"),
                    new Skill(SkillEnum.CocktailMaking, "Cocktail Making"),
                    new Skill(SkillEnum.PoolParty, "Pool Party"),
                    new Skill(SkillEnum.HolidayParty, "Holiday Party"),
                    new Skill(SkillEnum.PetEvent, "Pet Event"),
                    new Skill(SkillEnum.OtherSocial, "Other"))
                {Heading = "Social"},

                new SkillsList(
                    new Skill(SkillEnum.Comedy, "Comedy"),
                    new Skill(SkillEnum.Magician, "Magician"),
                    new Skill(SkillEnum.LiveDj, "Live Dj"),
                    new Skill(SkillEnum.LiveBand, "Live Band"),
                    new Skill(SkillEnum.OtherEntertainer, "Other"))
                {Heading = "Entertainer"},

                new SkillsList(
                    new Skill(SkillEnum.PersonalTraining, "Personal Training"),
                    new Skill(SkillEnum.Massages, "In-Home Massage"),
                    new Skill(SkillEnum.SmallGroupTraining, "Small Group Training"),
                    new Skill(SkillEnum.PrivateChef, "Private Chef"),
                    new Skill(SkillEnum.Private1on1Yoga, "Private 1on1 Yoga"),
                    new Skill(SkillEnum.BeautyServicesManicurePedicure, "Beauty Services - Manicure/Pedicure"),
                    new Skill(SkillEnum.BeautyServicesWomensHair, "Beauty Services - Women’s Hair"),
                    new Skill(SkillEnum.BeautyServicesMensHair, "Beauty Services - Men’s Hair"),
                    new Skill(SkillEnum.BeautyServicesThreading, "Beauty Services - Threading"),
                    new Skill(SkillEnum.BeautyServicesFacials, "Beauty Services - Facials"),
                    new Skill(SkillEnum.HeavyLifting, "Heavy Lifting"),
                    new Skill(SkillEnum.PetGrooming, "Pet Grooming"),
                    new Skill(SkillEnum.PetSitting, "Pet Sitting"),
                    new Skill(SkillEnum.FurnitureAssembly, "Furniture Assembly"),
                    new Skill(SkillEnum.DogWalking, "Dog Walking"),
                    new Skill(SkillEnum.HouseCleaning, "House Cleaning"),
                    new Skill(SkillEnum.CarDetailing, "Car Detailing"),
                    new Skill(SkillEnum.Moving, "Moving"),
                    new Skill(SkillEnum.TVMounting, "TV Mounting"),
                    new Skill(SkillEnum.LaundryDryCleaning, "Laundry/Dry Cleaning"))
                {Heading = "Appointments"},

                new SkillsList(new Skill(SkillEnum.Other, "Other")) {Heading = "Other"}
            };

            // With no arguments params gives an empty array and the marking pass is skipped;
            // passing null explicitly makes Any throw ArgumentNullException.
            if (selectedSkills.Any())
            {
                foreach (SkillsList skillsList in skills)
                {
                    foreach (Skill skill in skillsList)
                    {
                        // Example: GetInstructorSkills(SkillEnum.Yoga, SkillEnum.Zumba) marks Yoga
                        // under "Mindbody" and Zumba under "Dance Fitness" and leaves every other
                        // skill unmarked; duplicate or uncatalogued enum values change nothing.
                        if (selectedSkills.Contains(skill.Enum))
                        {
                            skill.IsChoosen = true;
                        }
                    }
                }
            }

            return skills;
        }

        /// <summary>
        /// Unlike the other calls, GetToken and Logout are not wrapped in GetResponse, so a faulted
        /// repository task reaches the awaiting caller as an exception.
        /// </summary>
        public Task<Token> GetToken() => _authRepository.GetToken();

        public Task Logout(bool isTokenExist = true) => _authRepository.Logout(isTokenExist);

        public async Task<Response<bool>> ForgotPassword(string email)
        {
            return await GetResponse(async () =>
            {
                return await _authRepository.ForgotPassword(email);
            });
        }

        public async Task<Response<bool>> ChangePassword(string oldPassword, string newPassword)
        {
            return await GetResponse(async () =>
            {
                return await _authRepository.ChangePassword(oldPassword, newPassword);
            });
        }

        public async Task<Response<bool>> ResendEmail(string email)
        {
            return await GetResponse(async () =>
            {
                // A failed status is returned as false inside a normal Response rather than
                // thrown, so callers must check the value, not only for an error.
                HttpResponseMessage response = await _authRepository.ResendEmail(email);

                return response.IsSuccessStatusCode;
            });
        }

        public async Task<Response<bool>> EmailExist(string email)
        {
            return await GetResponse(async () =>
            {
                return await _authRepository.EmailExist(email);
            });
        }
    }
}
