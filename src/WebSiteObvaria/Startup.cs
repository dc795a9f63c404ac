/*
 * Registers the application's services and builds the HTTP pipeline for the web host created in
 * Program. ConfigureServices maps each service interface to its repository with a per-request
 * lifetime, and sets up cookie authentication, IP rate limiting and SignalR. Configure then orders
 * the middleware so that error handling, HTTPS, static files and rate limiting run before routing,
 * authentication, authorization and the MVC and hub endpoints.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using System;
using Obvaria.Core.FrameWork.Models;
using Obvaria.Core.FrameWork.Services;
using Obvaria.Core.FrameWork.Repositories;
using Microsoft.Extensions.DependencyInjection;
using Obvaria.Core.FrameWork.Services.Security;
using Obvaria.Core.FrameWork.Helpers;
using Obvaria.Core.FrameWork.Repositories.Security;
using Microsoft.AspNetCore.Http.Features;
using AspNetCoreRateLimit;
using Helpers;
using WebSiteObvaria.Helpers;
using WebSiteObvaria.AuthPolicy;
using Microsoft.AspNetCore.Authentication.Cookies;
using WebSiteObvaria.Hubs;

namespace WebSiteObvaria
{
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        private IServiceCollection _ServiceCollection;

        /// <summary>
        /// Repositories are scoped, so each request gets its own instance. The singleton
        /// IHttpContextAccessor lets SessionHelper and other scoped services reach the current
        /// request.
        /// </summary>
        public void ConfigureServices(IServiceCollection services)
        {
            services.AddSingleton<Microsoft.AspNetCore.Http.IHttpContextAccessor, Microsoft.AspNetCore.Http.HttpContextAccessor>();
            services.AddScoped<Obvaria.Core.FrameWork.Services.IEstadisticaComprasVentas, Obvaria.Core.FrameWork.Repositories.EstadisticaComprasVentasRepository>();

            services.AddScoped<Obvaria.Core.FrameWork.Services.Security.IUser, Obvaria.Core.FrameWork.Repositories.Security.UserRepository>();

            services.AddScoped<ICompra, CompraRepository>();
            services.AddScoped<IVenta, VentaRepository>();
            services.AddScoped<IReportes, ReportesRepository>();
            services.AddScoped<IInventory, InventoryRepository>();
            services.AddScoped<Obvaria.Core.FrameWork.Services.Security.IMenu, Obvaria.Core.FrameWork.Repositories.Security.MenuRepository>();
            services.AddScoped<Obvaria.Core.FrameWork.Services.Security.IGroup, GroupRepository>();
            services.AddScoped<IRecoverPassword, RecoverPasswordRepository>();

            services.AddScoped<IMail, Mail>();
            services.AddScoped<IPharmacy, PharmacyRepository>();

            services.AddScoped<IProductReview, ProductReviewRepository>();
            services.AddScoped<IReview, ReviewRepository>();
            services.AddScoped<ICity, CityRepository>();
            services.AddScoped<Obvaria.Core.FrameWork.Services.IState, StateRepository>();
            services.AddScoped<ICorporacion, CorporacionRepository>();
            services.AddScoped<ICadena, CadenaRepository>();
            services.AddScoped<IParameters, ParametersRepository>();
            services.AddScoped<IProduct, ProductRepository>();
            services.AddScoped<IImage, ImageRepository>();
            services.AddScoped<IFavorite, FavoriteRepository>();
            services.AddScoped<ICart, CartRepository>();
            services.AddScoped<IIndicador, IndicadorRepository>();
            services.AddScoped<ISocialMedia, SocialMediaRepository>();
            services.AddScoped<IUserClient, UserClientRepository>();
            services.AddScoped<IShipping, ShippingRepository>();
            // SessionHelper and AuthPolicySite are registered as their own concrete types, so
            // consumers inject the classes directly.
            services.AddScoped<SessionHelper, SessionHelper>();
            services.AddScoped<AuthPolicySite, AuthPolicySite>();
            services.AddScoped<IDelivery, DeliveryRepository>();
            services.AddScoped<IDeliveryClient, DeliveryClientRepository>();
            services.AddScoped<IDeliveryResource, DeliveryResourceRepository>();
            services.AddScoped<IDeliveryTracking, DeliveryTrackingRepository>();
            services.AddScoped<IDeliveryOrderStatus, DeliveryOrderStatusRepository>();
            services.AddScoped<IDeliveryTimeline, DeliveryOrderTimelineRepository>();
            services.AddScoped<IDeliveryUnsatisfiedProduct, DeliveryUnsatisfiedProductRepository>();
            services.AddScoped<IFile, FileRepository>();
            services.AddScoped<IZona, ZonaRepository>();
            services.AddScoped<INotification, NotificationRepository>();
            services.AddScoped<IDashboard, DashboardRepository>();
            services.AddScoped<IAuthentication, Authentication>();
            services.AddScoped<IUserRegistration, UserRegistrationRepository>();
            services.AddScoped<IParametro, ParametroRepository>();

            //Configuration Mail
            services.Configure<SendGridOptions>(Configuration.GetSection("SendGridMail"));

            // Registers IHttpClientFactory, plus a typed client whose HttpClient the factory
            // creates for ExternalApiService.
            services.AddHttpClient();
            services.AddHttpClient<Obvaria.Core.FrameWork.Services.IExternalApiService,
                        Obvaria.Core.FrameWork.Repositories.ExternalApiService>();

            // The scheme name "Cookies" becomes the default scheme and equals
            // CookieAuthenticationDefaults.AuthenticationScheme, which SessionHelper uses for
            // sign-in and sign-out. Unauthenticated challenges redirect to /Login/Index.
            services.AddAuthentication("Cookies").AddCookie("Cookies", config =>
            {
                config.Cookie.Name = "UserLoginCookie";
                config.LoginPath = "/Login/Index";
            });

            // Inserting at index 0 means the invariant decimal binder is consulted before the
            // built-in providers for every model.
            services.AddControllersWithViews(options => { options.ModelBinderProviders.Insert(0, new WebSiteObvaria.Helpers.InvariantDecimalModelBinderProvider()); });

            _ServiceCollection = services;

            //*-*-RATE LIMIT-*-*
            services.AddMemoryCache();

            // The rate limit rules come from the IpRateLimiting section. The policy and counter
            // stores below keep their data in the in-process memory cache, so counters are per
            // process and reset on restart.
            services.Configure<IpRateLimitOptions>(Configuration.GetSection("IpRateLimiting"));

            services.AddSingleton<IIpPolicyStore, MemoryCacheIpPolicyStore>();
            services.AddSingleton<IRateLimitCounterStore, MemoryCacheRateLimitCounterStore>();

            services.AddSingleton<IRateLimitConfiguration, RateLimitConfiguration>();
            // AddHttpContextAccessor adds the accessor only when none is registered, so it does
            // not replace the one registered at the start of this method.
            services.AddHttpContextAccessor();

            // AsyncKeyLockProcessingStrategy locks per counter key, so concurrent requests from
            // one client update the count in turn.
            services.AddSingleton<IProcessingStrategy, AsyncKeyLockProcessingStrategy>();

            //WEBSOCKET
            services.AddSignalR();
       }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
        {
            // Error status codes with no body are re-executed through /Home/Error, which also
            // serves as the exception handler outside development.
            app.UseStatusCodePages();
            app.UseStatusCodePagesWithReExecute("/Home/Error");

            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseExceptionHandler("/Home/Error");
                // The default HSTS value is 30 days. You may want to change this for production scenarios, see https://aka.ms/aspnetcore-hsts.
                app.UseHsts();
            }
            //*-*-*-*-*-*-*-*charge configuration Site AppContext
            WebSiteObvaria.Helpers.AppContextAccesor.Configure(app.ApplicationServices.GetRequiredService<Microsoft.AspNetCore.Http.IHttpContextAccessor>());
            app.UseHttpsRedirection();
            // Static files are served and end the request before rate limiting, so they do not
            // count against the IP limits. UseFileServer also serves default documents such as
            // index files.
            app.UseStaticFiles();
            app.UseFileServer();
            //*-*-RATE LIMIT-*-*
            app.UseIpRateLimiting();
            
            // WebSockets is enabled before routing so that SignalR connections to the hub can
            // upgrade.
            app.UseWebSockets();
            // Routing must come before authentication and authorization, and both before the
            // endpoints, so the selected endpoint's authorization metadata is checked against the
            // signed-in user.
            app.UseRouting();
            app.UseAuthentication();
            app.UseAuthorization();

            app.UseEndpoints(endpoints =>
            {
                // URLs with missing segments fall back to HomeController.Index, and id is
                // optional.
                endpoints.MapControllerRoute(
                  name: "default",
                  pattern: "{controller=Home}/{action=Index}/{id?}");

                // SignalR clients connect to the notifications hub at this path.
                endpoints.MapHub<NotificacionesHub>("/notificacionesHub");

            });

        }
    }
}
