/*
 * Builds the app's whole dependency graph in Unity, on top of Prism. Prism calls RegisterTypes,
 * which registers HTTP clients, Refit API proxies, the cache barrel, the AutoMapper mapper,
 * repositories, interactors and managers, and only then hands over to the subclass's
 * RegisterPages. Outgoing requests go through a handler chain whose auth step reads the token from
 * the auth interactor and calls the subclass's OnLogout. The mapper factory sets how each API DTO
 * becomes a domain model. The innermost handler is resolved from the container, so something able
 * to resolve HttpMessageHandler has to be registered before the first client is built.
 */
using Acr.UserDialogs;
using AutoMapper;
using FFImageLoading;
using BellaTo.Data.Cache.DataStore;
using BellaTo.Domain.Api;
using BellaTo.Domain.Interactor.Abstract;
using BellaTo.Domain.Interactor.Implementation;
using BellaTo.Domain.Model.Api;
using BellaTo.Domain.Model.Domain;
using BellaTo.Domain.Repository.Abstract;
using BellaTo.Domain.Repository.Implementation;
using BellaTo.Utils;
using BellaTo.Utils.Http;
using BellaTo.Utils.Managers.Abstract;
using BellaTo.Utils.Managers.Implementation;
using MonkeyCache;
using MonkeyCache.FileStore;
using Prism;
using Prism.Ioc;
using Refit;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Prism.Unity;
using Plugin.Connectivity;
using Unity;
using System.Threading.Tasks;
using AuthHttpClientHandler = BellaTo.Utils.Http.AuthHttpClientHandler;
using CacheConfig = BellaTo.Utils.Constants.CacheConfig;

namespace BellaTo
{
    public abstract partial class BaseApplication : PrismApplication
    {
        /// <summary>
        /// Chains to the other constructor with a null initializer, so Prism gets no platform
        /// initializer.
        /// </summary>
        protected BaseApplication() : this(null)
        {
        }

        /// <summary>
        /// The initializer goes straight to PrismApplication. This lets a platform project add its
        /// own registrations alongside the ones made here.
        /// </summary>
        protected BaseApplication(IPlatformInitializer initializer) : base(initializer)
        {
        }

        /// <summary>
        /// Prism calls this once at startup. Services are registered before pages, so pages
        /// registered later can depend on them.
        /// </summary>
        protected override void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // The Unity container is needed here because the factory registrations below use
            // Unity's InjectionFactory, which IContainerRegistry does not expose.
            var unityContainer = containerRegistry.GetContainer();
            RegisterTypes(unityContainer);
            RegisterPages(containerRegistry);
        }

        /// <summary>
        /// Each concrete app registers its own pages for Prism navigation here.
        /// </summary>
        protected abstract void RegisterPages(IContainerRegistry containerRegistry);

        /// <summary>
        /// The auth handlers call this through a lambda. What logging out does is left to the
        /// concrete app.
        /// </summary>
        protected abstract Task OnLogout();

        private void RegisterTypes(IUnityContainer unityContainer)
        {
            // Registered without a lifetime, so each Resolve<HttpClient> runs HttpClientFactory
            // and builds a new handler chain. The same goes for each resolved IBellaToApi and
            // IGoogleMapsApi.
            unityContainer.RegisterType<HttpClient>(new Unity.Injection.InjectionMember[]
            {
                new Unity.Injection.InjectionFactory(HttpClientFactory)
            });

            // Each resolve of these proxies asks the container for an HttpClient, so it also gets
            // a new client and handler chain.
            unityContainer.RegisterType<IBellaToApi>(new Unity.Injection.InjectionMember[]
                {new Unity.Injection.InjectionFactory(BellaToApiFactory)});
            unityContainer.RegisterType<IGoogleMapsApi>(new Unity.Injection.InjectionMember[]
                {new Unity.Injection.InjectionFactory(GoogleMapsApiFactory)});

            // The barrel and mapper are singletons, so their factories run once, on first resolve.
            unityContainer.RegisterSingleton<IBarrel>(new Unity.Injection.InjectionMember[]
                {new Unity.Injection.InjectionFactory(MonkeyCacheBarrelFactory)});
            unityContainer.RegisterSingleton<IMapper>(new Unity.Injection.InjectionMember[]
                {new Unity.Injection.InjectionFactory(MapperFactory)});

            // The plugin's static instance is registered, so the container and direct users of
            // UserDialogs.Instance share one object.
            unityContainer.RegisterInstance<IUserDialogs>(UserDialogs.Instance);
            // One data store is kept for the app's lifetime, above the singleton barrel.
            unityContainer.RegisterSingleton<IDataStore, MonkeyCacheDataStore>();

            // Repositories are singletons, so every interactor that resolves one gets the same
            // instance.
            unityContainer.RegisterSingleton<IAccountRepository, AccountRepository>();
            unityContainer.RegisterSingleton<IApplicationRepository, ApplicationRepository>();
            unityContainer.RegisterSingleton<IAuthRepository, AuthRepository>();
            unityContainer.RegisterSingleton<IBuildingRepository, BuildingRepository>();
            unityContainer.RegisterSingleton<IEventsRepository, EventsRepository>();
            unityContainer.RegisterSingleton<IFeedRepository, FeedRepository>();
            unityContainer.RegisterSingleton<IInstructorsEventsRepository, InstructorsEventsRepository>();
            unityContainer.RegisterSingleton<ILocationRepository, LocationRepository>();
            unityContainer.RegisterSingleton<INotificationsRepository, NotificationsRepository>();
            unityContainer.RegisterSingleton<IPaymentRepository, PaymentRepository>();
            unityContainer.RegisterSingleton<ISurveyRepository, SurveyRepository>();

            // Singletons: the sign-up steps share the auth interactor's registration models, and
            // the view models listen to the events the account, events and instructor events
            // interactors raise.
            unityContainer.RegisterSingleton<IAccountInteractor, AccountInteractor>();
            unityContainer.RegisterSingleton<IAuthInteractor, AuthInteractor>();
            unityContainer.RegisterSingleton<IBuildingInteractor, BuildingInteractor>();
            unityContainer.RegisterSingleton<IChoosePhotoInteractor, ChoosePhotoInteractor>();
            unityContainer.RegisterSingleton<IEventsInteractor, EventsInteractor>();
            unityContainer.RegisterSingleton<IFaqInteractor, FaqInteractor>();
            unityContainer.RegisterSingleton<IFeedInteractor, FeedInteractor>();
            unityContainer.RegisterSingleton<IInstructorEventsInteractor, InstructorEventsInteractor>();
            unityContainer.RegisterSingleton<ILocationInteractor, LocationInteractor>();
            unityContainer.RegisterSingleton<INotificationsInteractor, NotificationsInteractor>();
            unityContainer.RegisterSingleton<IPaymentInteractor, PaymentInteractor>();
            unityContainer.RegisterSingleton<IServicesInteractor, ServicesInteractor>();
            unityContainer.RegisterSingleton<ISurveyInteractor, SurveyInteractor>();

            // One live connection, shared by the pages that connect it and the view models that
            // listen to it.
            unityContainer.RegisterSingleton<IRealTimeManager, RealTimeManager>();
            // Managers are singletons as well. Each resolve hands back the instance created on the
            // first resolve.
            unityContainer.RegisterSingleton<IUpdateManager, UpdateManager>();
        }

        /// <summary>
        /// The token lambda uses the application's Container property instead of the factory's
        /// argument. Because it runs per call, IAuthInteractor is resolved when a request is sent,
        /// not while this client is being built.
        /// </summary>
        private HttpClient HttpClientFactory(IUnityContainer container)
        {
            // Connectivity is passed as a delegate, not a bool, so the handler can read the
            // current state rather than a value captured when the client was created.
            return new HttpClient(
                new NoInternetHttpMessageHandler(
                    new LogHttpMessageHandler(
                        new AuthHttpClientHandler(
                            container.Resolve<HttpMessageHandler>(),
                            () => Container.Resolve<IAuthInteractor>().GetToken(),
                        () => OnLogout()
                    )),
                    () => CrossConnectivity.Current.IsConnected))
            {
                // Every request from this client passes outermost-first through the connectivity
                // check, then logging, then the auth handler, and finally the handler resolved
                // from the container. An offline request is therefore rejected before it is logged
                // or a token is fetched.
                BaseAddress = new Uri(Config.RestApi),
                Timeout = TimeSpan.FromSeconds(100)
            };
        }

        /// <summary>
        /// Refit generates the IBellaToApi implementation over the resolved HttpClient. Its
        /// relative routes are therefore resolved against Config.RestApi.
        /// </summary>
        private IBellaToApi BellaToApiFactory(IUnityContainer container)
        {
            return RestService.For<IBellaToApi>(container.Resolve<HttpClient>());
        }

        /// <summary>
        /// This client is built inline rather than resolved, so it does not share the registered
        /// HttpClient's BaseAddress or its logging handler.
        /// </summary>
        private IGoogleMapsApi GoogleMapsApiFactory(IUnityContainer container)
        {
            // This client reuses the same auth and connectivity chain but leaves out
            // LogHttpMessageHandler. The maps calls are marked No Auth, so they carry no token,
            // and are not logged.
            return RestService.For<IGoogleMapsApi>(new HttpClient(
                new NoInternetHttpMessageHandler(
                    new AuthHttpClientHandler(
                        container.Resolve<HttpMessageHandler>(),
                        () => Container.Resolve<IAuthInteractor>().GetToken(),
                         () => OnLogout()
                        ),
                    () => CrossConnectivity.Current.IsConnected))
            { BaseAddress = new Uri(Constants.GoogleMapsApiBaseAddress), Timeout = TimeSpan.FromSeconds(100) });
        }

        /// <summary>
        /// Barrel.Current is returned as the singleton, so the container and any code reading
        /// Barrel.Current directly use the same store.
        /// </summary>
        private IBarrel MonkeyCacheBarrelFactory(IUnityContainer container)
        {
            // Barrel.ApplicationId has to be set before Barrel.Current is first read, since it
            // decides where the cache is stored.
            Barrel.ApplicationId = CacheConfig.AppId;
            return Barrel.Current;
        }

        private IMapper MapperFactory(IUnityContainer container)
        {
            // The mapper configuration is built once per singleton resolve. An image-path mapping
            // that returns null leaves the model's ImagePath null when the server sent no image.
            return new MapperConfiguration(cfg =>
            {
                // The image size taken differs per model. Profiles use _200; events, services,
                // posts and instructor events use _560; user and attendee thumbnails use _50.
                cfg.CreateMap<ProfileDto, Domain.Profile>()
                    .ForMember(to => to.ImagePath,
                        opt => opt.MapFrom(item => item.ImagePath != null ? item.ImagePath._200 : null));
                // BuildingId and BuildingName are flattened out of the nested Building object.
                // Attendees map element by element through the AttendeeDto to UserBase map further
                // down.
                cfg.CreateMap<EventDto, Domain.Event>()
                    .ForMember(to => to.BuildingId, opt => opt.MapFrom(item => item.Building.Id))
                    .ForMember(to => to.BuildingName, opt => opt.MapFrom(item => item.Building.Name))
                    .ForMember(to => to.ImagePath,
                        opt => opt.MapFrom(item => item.ImagePath != null ? item.ImagePath._560 : null))
                    .ForMember(to => to.Attendees, opt => opt.MapFrom(item => item.Attendees));
                // String interpolation turns a null part into an empty string. FirstName "First"
                // with a null LastName gives "First " with a trailing space, and two nulls give a
                // single space.
                cfg.CreateMap<UserBaseDto, Domain.UserBase>()
                    .ForMember(to => to.FullName, opt => opt.MapFrom(item => $"{item.FirstName} {item.LastName}"))
                    .ForMember(to => to.ImagePath, opt => opt.MapFrom(item => item.ImagePath != null ? item.ImagePath._50 : null));
                cfg.CreateMap<ServiceDto, Domain.ConciergeService>()
                    .ForMember(to => to.ImagePath,
                        opt => opt.MapFrom(item => item.ImagePath != null ? item.ImagePath._560 : null));
                // These three maps, like the Address map below, copy properties purely by matching
                // names, with no custom member rules.
                cfg.CreateMap<MyBuildingTabDto, Domain.MyBuildingTab>();
                cfg.CreateMap<BuildingServiceDto, Domain.BuildingService>();
                cfg.CreateMap<FaqDto, Domain.FaqItem>();

                // ReverseMap also lets the domain registration model be mapped back into the DTO,
                // so it can be sent to the API.
                cfg.CreateMap<InstructorRegisterDto, Domain.InstructorRegisterModel>().ReverseMap();

                cfg.CreateMap<AddressDto, Domain.Address>();
                // Guest is mapped both ways, so a domain guest can be turned back into a GuestDto.
                cfg.CreateMap<GuestDto, Domain.Guest>().ReverseMap();
                // Address joins StreetAddress, City and State with ", ". The remaining fields are
                // lifted from the nested BuildingInfo object; OutdoorForYoga and GeneralNote need
                // explicit rules because their names differ from OutdoorYoga and GeneralNotes.
                cfg.CreateMap<BuildingDto, Domain.BuildingInfo>()
                    .ForMember(to => to.Name, opt => opt.MapFrom(item => item.Name))
                    .ForMember(to => to.Address,
                        opt => opt.MapFrom(item =>
                            $"{item.Address.StreetAddress}, {item.Address.City}, {item.Address.State}"))
                    .ForMember(to => to.Parking, opt => opt.MapFrom(item => item.BuildingInfo.Parking))
                    .ForMember(to => to.VehicleUnloading,
                        opt => opt.MapFrom(item => item.BuildingInfo.VehicleUnloading))
                    .ForMember(to => to.BuildingAccess, opt => opt.MapFrom(item => item.BuildingInfo.BuildingAccess))
                    .ForMember(to => to.GettingInto, opt => opt.MapFrom(item => item.BuildingInfo.GettingInto))
                    .ForMember(to => to.OutdoorYoga,
                        opt => opt.MapFrom(item => item.BuildingInfo.OutdoorForYoga))
                    .ForMember(to => to.GeneralNotes,
                        opt => opt.MapFrom(item => item.BuildingInfo.GeneralNote));
                // Mapping this to UserBase keeps IsVisited, which the plain UserBaseDto mapping
                // has no source for.
                cfg.CreateMap<AttendeeDto, Domain.UserBase>()
                    .ForMember(to => to.Id, opt => opt.MapFrom(item => item.Resident.Id))
                    .ForMember(to => to.FullName,
                        opt => opt.MapFrom(item => item.Resident.FirstName + " " + item.Resident.LastName))
                    .ForMember(to => to.IsVisited, opt => opt.MapFrom(item => item.IsVisited))
                    .ForMember(to => to.ImagePath, opt => opt.MapFrom(item => item.Resident.ImagePath != null ? item.Resident.ImagePath._50 : null));
                // Only BuildingName is flattened here; unlike the Event map, no BuildingId is
                // taken from Building.
                cfg.CreateMap<InstructorEventDto, Domain.InstructorEvent>()
                    .ForMember(to => to.BuildingName, opt => opt.MapFrom(item => item.Building.Name))
                    .ForMember(to => to.ImagePath, opt => opt.MapFrom(item => item.ImagePath != null ? item.ImagePath._560 : null));

                // Post and the two maps after it use the domain model types without the Domain
                // prefix used by the maps above.
                cfg.CreateMap<PostDto, Post>()
                    .ForMember(to => to.ImagePath, opt => opt.MapFrom(item => item.ImagePath != null ? item.ImagePath._560 : null));
                cfg.CreateMap<ComplaintDto, Complaint>();
                cfg.CreateMap<CommentDto, Comment>();
                // Id and Name come from BuildingId and BuildingName. Name matching alone would not
                // fill them, since the source has no Id or Name members to match.
                cfg.CreateMap<BuildingModelDto, BuildingModel>()
                    .ForMember(to => to.Id, opt => opt.MapFrom(item => item.BuildingId))
                    .ForMember(to => to.Name, opt => opt.MapFrom((item => item.BuildingName)));
            }).CreateMapper();
        }
    }
}
