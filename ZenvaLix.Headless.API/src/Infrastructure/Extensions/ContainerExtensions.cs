/*
 * Wires the API's services into a Castle Windsor container in one chained call.
 * AddHeadlessDependencies registers the CORS, token, authentication, validation, basket, order,
 * catalog and payment components, their pipelines and data repositories, and then builds the
 * AutoMapper mapper last. Registrations with LifestyleSingleton, and those that name no lifestyle
 * (Windsor's default is singleton), share one instance for the container's life. Transient ones
 * yield a new instance on every resolve. The method returns the same container so callers can keep
 * chaining.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Web.Cors;
using AutoMapper;
using AutoMapper.Configuration;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using FluentValidation;
using ZenvaLix.Headless.API.Infrastructure.Helpers;
using ZenvaLix.Headless.API.Infrastructure.SecurityTokenValidators;
using ZenvaLix.Headless.Application;
using ZenvaLix.Headless.Application.Repositories;
using ZenvaLix.Headless.Application.Services;
using ZenvaLix.Headless.Application.Services.Pipelines;
using ZenvaLix.Headless.Authentication.Authorization;
using ZenvaLix.Headless.Authentication.Authorization.Factories;
using ZenvaLix.Headless.FluentValidation;
using ZenvaLix.Headless.Infrastructure;
using ZenvaLix.Headless.Infrastructure.Repositories;
using ZenvaLix.Headless.Infrastructure.Services;
using ZenvaLix.Headless.Infrastructure.Services.Pipelines;

namespace ZenvaLix.Headless.API.Infrastructure.Extensions
{
    public static class ContainerExtensions
    {
        public static IWindsorContainer AddHeadlessDependencies(this IWindsorContainer windsor)
        {
            windsor.Register(Component.For<IAuthenticationService>().ImplementedBy<AuthenticationService>().LifestyleSingleton());
            // The CorsEngine object is created once, here, while registration runs, and the
            // container hands out that instance rather than constructing one.
            windsor.Register(Component.For<ICorsEngine>().Instance(new CorsEngine()).LifestyleTransient());
            // Registers a factory delegate instead of a provider, so a consumer can build a
            // CorsPolicyProvider at run time from three strings in the order origins, headers,
            // methods.
            windsor.Register(Component.For<Func<string, string, string, ICorsPolicyProvider>>().Instance((origins, headers, methods) => new CorsPolicyProvider(origins, headers, methods)).LifestyleTransient());
            windsor.Register(Component.For<ICorsService>().ImplementedBy<CorsService>().LifestyleSingleton());
            windsor.Register(Component.For<ITokenCryptoService>().ImplementedBy<TokenCryptoService>().LifestyleSingleton());
            windsor.Register(Component.For<IHttpContextAccessor>().ImplementedBy<HttpContextAccessor>().LifestyleSingleton());
            windsor.Register(Component.For<IValidatorFactory>().ImplementedBy<ZenvalixValidatorFactory>().LifestyleSingleton());
            windsor.Register(Component.For<ISessionFactory>().ImplementedBy<SessionFactory>().LifestyleSingleton());
            // Scans the application's assemblies for AbstractValidator subclasses, leaving out
            // InlineValidator, and registers each under every interface it implements, such as
            // IValidator<T>. No lifestyle is given, so Windsor's default singleton applies.
            windsor.Register(Classes.FromAssemblyInThisApplication().BasedOn(typeof(AbstractValidator<>)).If(type => type != typeof(InlineValidator<>)).WithServiceAllInterfaces());
            // The names given here and on the next line are what the two factory registrations
            // below look up. Renaming either one breaks the matching dependency.
            windsor.Register(Component.For<ISecurityTokenValidator>().ImplementedBy<BasicAuthenticationSecurityTokenValidator>().Named("basicvalidator"));
            windsor.Register(Component.For<ISecurityTokenValidator>().ImplementedBy<JwtAuthenticationSecurityTokenValidator>().Named("jwtvalidator"));
            // DependsOn pins this factory to the validator named "jwtvalidator", so Windsor does
            // not pick one of the two validator registrations on its own.
            windsor.Register(Component.For<IAuthorizationProviderFactory>().ImplementedBy<JwtAuthenticationProviderFactory>().DependsOn(Dependency.OnComponent(typeof(Authentication.Authorization.ISecurityTokenValidator), "jwtvalidator")));
            // A second IAuthorizationProviderFactory is registered. A plain resolve of that
            // service returns the first registration, the JWT factory. Resolving all of them
            // yields both, JWT then basic.
            windsor.Register(Component.For<IAuthorizationProviderFactory>().ImplementedBy<BasicAuthenticationProviderFactory>().DependsOn(Dependency.OnComponent(typeof(Authentication.Authorization.ISecurityTokenValidator), "basicvalidator")));
            windsor.Register(Component.For<IAuthorizer>().ImplementedBy<DefaultAuthorizer>().LifestyleSingleton());
            windsor.Register(Component.For<IPrincipalProvider>().ImplementedBy<DefaultPrincipalProvider>().LifestyleSingleton());
            // Services and pipelines marked transient are built fresh on each resolve. A singleton
            // that takes one of them as a constructor dependency holds that single instance for
            // its whole life.
            windsor.Register(Component.For<IPaymentService>().ImplementedBy<PaymentService>().LifestyleTransient());
            windsor.Register(Component.For<IPaymentMethodService>().ImplementedBy<PaymentMethodService>().LifestyleTransient());
            windsor.Register(Component.For<IBasketService>().ImplementedBy<BasketService>().LifestyleTransient());
            windsor.Register(Component.For<IAddToBasketPipeline>().ImplementedBy<AddToBasketLegacyPipeline>().LifestyleTransient());
            windsor.Register(Component.For<IUpdateOrderLinePipeline>().ImplementedBy<UpdateOrderLineLegacyPipeline>().LifestyleTransient());
            windsor.Register(Component.For<IDeleteOrderLinePipeline>().ImplementedBy<DeleteOrderLineLegacyPipeline>().LifestyleTransient());
            windsor.Register(Component.For<ICreateNewBasketPipeline>().ImplementedBy<CreateNewBasketLegacyPipeline>().LifestyleTransient());
            windsor.Register(Component.For<ICreatePaymentPipeline>().ImplementedBy<CreatePaymentLegacyPipeline>().LifestyleTransient());
            windsor.Register(Component.For<IAddAddressPipeline>().ImplementedBy<AddAddressLegacyPipeline>().LifestyleTransient());
            windsor.Register(Component.For<IAddShippingAddressPipeline>().ImplementedBy<AddShippingAddressLegacyPipeline>().LifestyleTransient());
            windsor.Register(Component.For<IGetOrderPipeline>().ImplementedBy<GetOrderLegacyPipeline>().LifestyleTransient());
            windsor.Register(Component.For<IOrderPropertyService>().ImplementedBy<OrderPropertyService>().LifestyleTransient());
            windsor.Register(Component.For<IPriceGroupService>().ImplementedBy<PriceGroupService>().LifestyleSingleton());
            windsor.Register(Component.For<IProductService>().ImplementedBy<ProductService>().LifestyleSingleton());
            windsor.Register(Component.For<ICurrencyService>().ImplementedBy<CurrencyService>().LifestyleSingleton());
            windsor.Register(Component.For<IStoreService>().ImplementedBy<StoreService>().LifestyleSingleton());
            windsor.Register(Component.For<IAddressService>().ImplementedBy<AddressService>().LifestyleTransient());
            windsor.Register(Component.For<ICountryService>().ImplementedBy<CountryService>().LifestyleTransient());
            windsor.Register(Component.For<IShippingMethodService>().ImplementedBy<ShippingMethodService>().LifestyleTransient());
            windsor.Register(Component.For<IOrderService>().ImplementedBy<OrderService>().LifestyleTransient());
            windsor.Register(Component.For<ICatalogService>().ImplementedBy<CatalogService>().LifestyleSingleton());
            windsor.Register(Component.For<IGetBasketPipeline>().ImplementedBy<GetBasketLegacyPipeline>().LifestyleTransient());
            // Repositories from here on are singletons except the two transient registrations at
            // the end.
            windsor.Register(Component.For<IDbConnectionFactory>().ImplementedBy<DbConnectionFactory>().LifestyleSingleton());
            windsor.Register(Component.For<IBasketRepository>().ImplementedBy<BasketRepository>().LifestyleSingleton());
            windsor.Register(Component.For<IPaymentMethodRepository>().ImplementedBy<PaymentMethodRepository>().LifestyleSingleton());
            windsor.Register(Component.For<IPriceGroupRepository>().ImplementedBy<PriceGroupRepository>().LifestyleSingleton());
            windsor.Register(Component.For<IProductRepository>().ImplementedBy<ProductRepository>().LifestyleSingleton());
            windsor.Register(Component.For<ICurrencyRepository>().ImplementedBy<CurrencyRepository>().LifestyleSingleton());
            windsor.Register(Component.For<IStoreRepository>().ImplementedBy<StoreRepository>().LifestyleSingleton());
            windsor.Register(Component.For<ICountryRepository>().ImplementedBy<CountryRepository>().LifestyleSingleton());
            windsor.Register(Component.For<IShippingMethodRepository>().ImplementedBy<ShippingMethodRepository>().LifestyleSingleton());
            windsor.Register(Component.For<IOrderRepository>().ImplementedBy<OrderRepository>().LifestyleSingleton());
            windsor.Register(Component.For<ICatalogRepository>().ImplementedBy<CatalogRepository>().LifestyleSingleton());
            windsor.Register(Component.For<IMiniBasketHelper>().ImplementedBy<MiniBasketHelper>().LifestyleTransient());
            windsor.Register(Component.For<IOrderlineRepository>().ImplementedBy<OrderlineRepository>().LifestyleTransient());
            // Runs after all other registrations, and its configuration check can throw. A mapping
            // error therefore surfaces as an exception from AddHeadlessDependencies during
            // startup.
            RegisterAutoMapper(windsor);

            return windsor;
        }

        /// <summary>
        /// Builds one mapper from every concrete Profile in the assemblies whose name contains
        /// "ZenvaLix.Headless".
        /// </summary>
        private static void RegisterAutoMapper(this IWindsorContainer container)
        {
            // Only assemblies already loaded into the AppDomain are searched, matched by a
            // substring of their name. The query is deferred, so it runs only when AddProfiles
            // enumerates it. Each profile needs a public parameterless constructor for
            // Activator.CreateInstance to succeed.
            var profiles = AppDomain.CurrentDomain.GetAssemblies()
                                    .Where(a => a.GetName().Name.Contains("ZenvaLix.Headless"))
                                    .SelectMany(a => a.GetTypes())
                                    .Where(t => t.IsClass && !t.IsAbstract && typeof(Profile).IsAssignableFrom(t))
                                    .Select(type => (Profile)Activator.CreateInstance(type));


            // All found profiles feed a single MapperConfiguration, so every mapping lives in one
            // mapper.
            var mapper = new MapperConfiguration(cfg => cfg.AddProfiles(profiles)).CreateMapper();

            // The already built mapper is registered as a ready instance, so every IMapper
            // consumer shares it.
            container.Register(Component.For<IMapper>().Instance(mapper).LifestyleSingleton());
            // Checks that each mapped destination member is covered and throws if not. Because it
            // runs after the registration call above, the mapper is already in the container when
            // the exception is raised.
            mapper.ConfigurationProvider.AssertConfigurationIsValid();
        }
    }
}
