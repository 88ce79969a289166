/*
 * Runs Invoice posts through an in-memory Web API server that uses BodyModelValidator, then checks
 * which model-state keys come back. A malformed Uri is reported alone and the property is left
 * null, with no [Required] or attribute errors. Otherwise, DataAnnotations errors and
 * ApiValidationAttribute results are reported together. Their keys are JSON paths led by the
 * parameter name, such as body.Lines[1].Amount. A HuxleyLogger set as trace writer logs each
 * pipeline record at Trace level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Tracing;
using System.Web.Http.Validation;
using VALNEVIK.AccountRight.API.Core.Base;
using VALNEVIK.AccountRight.API.Core.Domain.Validation;
using VALNEVIK.AccountRight.API.Core.Utilities.Validation;
using Xunit;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Tests
{
    /// <summary>
    /// Gives the validator a required string, a Uri, a DateTime and a list of nested objects to
    /// walk.
    /// </summary>
    public class Invoice
    {
        [System.ComponentModel.DataAnnotations.Required]
        public string Name { get; set; }
        public Uri Website { get; set; }
        public DateTime Date { get; set; }
        public List<InvoiceLine> Lines { get; set; }
    }

    /// <summary>
    /// This class attribute makes the validator call PositiveAmountAttribute.Validate on each line
    /// object in the list.
    /// </summary>
    [PositiveAmount]
    public class InvoiceLine
    {
        public decimal Amount { get; set; }
    }

    public class PositiveAmountAttribute : ApiValidationAttribute
    {
        public override IEnumerable<ValidationResult> Validate(object model)
        {
            // model is the InvoiceLine carrying the attribute. An Amount of 0 or less yields one
            // result, whose details, Amount, are joined to the line's path to give
            // body.Lines[1].Amount.
            if (((InvoiceLine)model).Amount <= 0)
            {
                // InvalidUriValue is the only code the library defines.
                yield return new ValidationResult(ValidationErrorCodes.InvalidUriValue, "Amount", Severity.Error);
            }
        }
    }

    public class InvoicesController : ApiController
    {
        /// <summary>
        /// Static, so the test can read what binding produced once the request is done. This relies
        /// on the assembly-wide setting that runs tests one at a time.
        /// </summary>
        public static Invoice LastBody;

        public IHttpActionResult Post(Invoice body)
        {
            LastBody = body;
            // BadRequest(ModelState) puts each model-state key into the JSON reply, which the
            // tests search as text.
            return ModelState.IsValid ? (IHttpActionResult)Ok("accepted " + body.Name) : BadRequest(ModelState);
        }
    }

    public class WebApiTests
    {
        static HttpClient CreateClient(ITraceWriter traceWriter = null)
        {
            var config = new HttpConfiguration();
            config.Routes.MapHttpRoute("api", "api/{controller}");
            // Only body validation is replaced. The default activator can make InvoicesController
            // because it has a parameterless constructor.
            config.Services.Replace(typeof(IBodyModelValidator), new BodyModelValidator());
            if (traceWriter != null)
            {
                config.Services.Replace(typeof(ITraceWriter), traceWriter);
            }

            return new HttpClient(new HttpServer(config));
        }

        static HttpResponseMessage Post(HttpClient client, string json)
        {
            return client.PostAsync("http://localhost/api/invoices", new StringContent(json, Encoding.UTF8, "application/json")).Result;
        }

        static string Body(HttpResponseMessage response)
        {
            return response.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void AcceptsAGoodBody()
        {
            var response = Post(CreateClient(), "{\"Name\":\"n\",\"Website\":\"http://example.com/a\",\"Date\":\"2026-01-02T03:04:05\",\"Lines\":[{\"Amount\":1}]}");

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("\"accepted n\"", Body(response));
        }

        [Fact]
        public void MalformedUriIsReportedAndClearedAloneAndSkipsTheOtherPasses()
        {
            // Name is missing and Amount is 0, yet only body.Website is reported, because a
            // malformed Uri stops the other passes.
            var response = Post(CreateClient(), "{\"Website\":\"not a uri\",\"Lines\":[{\"Amount\":0}]}");

            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            var body = Body(response);
            Assert.Contains("\"body.Website\"", body);
            Assert.DoesNotContain("body.Name", body);
            Assert.DoesNotContain("body.Lines", body);
            Assert.Null(InvoicesController.LastBody.Website);
        }

        [Fact]
        public void ReportsDefaultAndAttributeErrorsTogether()
        {
            // Two errors are expected: Name missing, from DataAnnotations, and the second line's
            // Amount of 0, from the attribute. The first line, with Amount 1, gives none, and list
            // items are keyed by their index.
            var response = Post(CreateClient(), "{\"Lines\":[{\"Amount\":1},{\"Amount\":0}]}");

            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
            var body = Body(response);
            Assert.Contains("\"body.Name\"", body);
            Assert.Contains("\"body.Lines[1].Amount\"", body);
            Assert.DoesNotContain("body.Lines[0]", body);
        }

        [Fact]
        public async Task HuxleyLoggerTracesEachRecordAtTraceLevel()
        {
            var memory = TestLogging.Capture();
            var client = CreateClient(TestLogging.CreateLogger());
            var request = new HttpRequestMessage(HttpMethod.Post, "http://localhost/api/invoices")
            {
                Content = new StringContent("{\"Name\":\"n\"}", Encoding.UTF8, "application/json")
            };
            // In the trace, the header shows only the scheme and the credential's first eight
            // characters.
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", "abcdefghijklmnop");

            await client.SendAsync(request);

            // Records made without a request write their empty form.
            Assert.All(memory.Logs, line => Assert.StartsWith("Trace|", line));
            // The request's own correlation id appears both in the prefix and as RequestId.
            var prefix = "Trace|LogLevel=Trace;CorrelationId=" + request.GetCorrelationId() + ";Uri:http://localhost/api/invoices RequestId:" + request.GetCorrelationId() + " InternalOperationName:";
            // The ExecuteAsync record names the controller and writes each header as name=value
            // followed by a comma.
            Assert.Contains(prefix + "ExecuteAsync Header:Authorization=Bearer abcdefgh,; RequestBody:POST Operator:InvoicesController", memory.Logs);
        }
    }
}
