/*
 * Runs a self-contained Web API host that accepts order bodies and prints each reply to the
 * console. Main configures NLog, then builds an Autofac container whose registration module hands
 * each controller a logger named for its type. It then swaps three Web API services: controller
 * creation goes through the container, body validation through BodyModelValidator, and pipeline
 * tracing through a HuxleyLogger. An HttpClient wrapping the HttpServer sends two JSON posts in
 * memory, the second with a malformed Website, and the logger is flushed last.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Dispatcher;
using System.Web.Http.Tracing;
using System.Web.Http.Validation;
using Autofac;
using NLog;
using NLog.Config;
using NLog.Targets;
using VALNEVIK.AccountRight.API.Core.Utilities;
using VALNEVIK.AccountRight.API.Core.Utilities.Extensions;
using VALNEVIK.AccountRight.API.Core.Utilities.Validation;

namespace Example
{
    /// <summary>
    /// Name is [Required], so a body without it leaves an error in ModelState before Post runs.
    /// Website is a Uri, which BodyModelValidator reports when the text is malformed.
    /// </summary>
    public class Order
    {
        [Required]
        public string Name { get; set; }

        public Uri Website { get; set; }
    }

    public class OrdersController : ApiController
    {
        readonly Logger _logger;

        public OrdersController(Logger logger)
        {
            _logger = logger;
        }

        public IHttpActionResult Post(Order order)
        {
            // ModelState holds the errors found while the body was bound and validated. The second
            // sample post, with Website "not a uri", is expected to end here with 400 and the
            // errors as the reply.
            if (!ModelState.IsValid)
            {
                return BadRequest(ModelState);
            }

            // The logger is the one the container made for this type. With the console layout set
            // in Main, the line reads e.g. INFO Example.OrdersController Order for chair.
            _logger.Info("Order for {0}", order.Name);
            return Ok("Order for " + order.Name + " accepted");
        }
    }

    /// <summary>
    /// Lets the Autofac container make the controllers, so each gets its own NLog logger.
    /// </summary>
    class ContainerControllerActivator : IHttpControllerActivator
    {
        readonly IContainer _container;

        public ContainerControllerActivator(IContainer container)
        {
            _container = container;
        }

        public IHttpController Create(HttpRequestMessage request, HttpControllerDescriptor controllerDescriptor, Type controllerType)
        {
            // Resolve throws for a type the container does not know, so each controller must be
            // registered, as OrdersController is in Main.
            return (IHttpController)_container.Resolve(controllerType);
        }
    }

    static class Program
    {
        static void Main()
        {
            var logging = new LoggingConfiguration();
            logging.AddRuleForAllLevels(new ConsoleTarget { Layout = "${level:uppercase=true} ${logger} ${message}" });
            LogManager.Configuration = logging;

            var builder = new ContainerBuilder();
            builder.RegisterModule(new UtilitiesRegistrationModule());
            // When this type is resolved, the registration module supplies its Logger constructor
            // argument.
            builder.RegisterType<OrdersController>();
            var container = builder.Build();

            // GetLogger with a logger type makes an NLogWrapper, which is cast to INLogWrapper for
            // HuxleyLogger. With no request context given, its own messages carry no context
            // prefix.
            var huxleyLogger = new HuxleyLogger((INLogWrapper)LogManager.GetLogger("Example", typeof(NLogWrapper)));
            huxleyLogger.LogInformation("Example started");

            var config = new HttpConfiguration();
            config.Routes.MapHttpRoute("api", "api/{controller}");
            // Web API's default activator needs a parameterless constructor, which
            // OrdersController lacks, so controllers are made by the container instead.
            config.Services.Replace(typeof(IHttpControllerActivator), new ContainerControllerActivator(container));
            config.Services.Replace(typeof(IBodyModelValidator), new BodyModelValidator());
            // Web API then writes each pipeline trace record to the same HuxleyLogger at Trace
            // level.
            config.Services.Replace(typeof(ITraceWriter), huxleyLogger);

            // HttpServer serves the requests in memory, so the localhost host only has to match
            // the route.
            using (var client = new HttpClient(new HttpServer(config)))
            {
                foreach (var body in new[] { "{\"Name\":\"chair\",\"Website\":\"http://example.com/chair\"}", "{\"Name\":\"desk\",\"Website\":\"not a uri\"}" })
                {
                    var response = client.PostAsync("http://localhost/api/orders", new StringContent(body, Encoding.UTF8, "application/json")).Result;
                    Console.WriteLine("{0} {1}", (int)response.StatusCode, response.Content.ReadAsStringAsync().Result);
                }
            }

            // Writes out any entries NLog still holds before the process ends.
            huxleyLogger.Flush();
        }
    }
}
