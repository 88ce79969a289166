/*
 * Checks SplunkFormatHelper's semicolon-separated key=value text for requests and responses. It
 * also checks the request extensions that detect PDF requests and store an IApiRequestContext on a
 * message. Plain serialization gives the method, the path with its query and the headers, then the
 * optional code area and IP. Serialization with a context leads with the company file id and
 * splits the path around it into Resource and Query.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using VALNEVIK.AccountRight.API.Core.Utilities.Extensions;
using Xunit;

namespace VALNEVIK.AccountRight.API.Core.Utilities.Tests
{
    public class RequestFormattingTests
    {
        [Fact]
        public void SerializesRequestAndResponse()
        {
            var request = new HttpRequestMessage(HttpMethod.Get, "http://localhost/api/x?a=1");
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", "abcdefghijklmnop");
            var response = new HttpResponseMessage(HttpStatusCode.NotFound);
            response.Headers.Add("X-Id", "7");

            // Uri keeps only the path and query, without the host. Authorization keeps its scheme
            // and the first eight characters of the credential, so abcdefghijklmnop becomes
            // abcdefgh.
            Assert.Equal("HttpMethod=GET;Uri=/api/x?a=1;HttpHeaders=Accept=application/json;Authorization=Bearer abcdefgh;CodeArea=Area;IPAddress=127.0.0.1",
                SplunkFormatHelper.Serialize(request, "Area", "127.0.0.1"));
            // Without a code area and IP address, those two pairs are left out.
            Assert.Equal("HttpMethod=GET;Uri=/api/x?a=1;HttpHeaders=Accept=application/json;Authorization=Bearer abcdefgh",
                SplunkFormatHelper.Serialize(request));
            // A response gives its status by name, not number, followed by its headers.
            Assert.Equal("StatusCode=NotFound;HttpHeaders=X-Id=7", SplunkFormatHelper.Serialize(response));
        }

        [Fact]
        public void SerializesRequestWithContextSplitAtCompanyFileId()
        {
            var cfId = Guid.NewGuid();
            var context = new TestRequestContext { CompanyFileId = cfId };
            // One object plays both roles, so ProductCode and ProductVersion come from the context
            // itself.
            context.ConnectionContext = context;
            context.ProductCode = 3;
            context.ProductVersion = "2024.1";

            // The id appears upper-case in the URL yet is still found, so the match ignores case.
            // The text after it becomes Resource, and the query string becomes Query with its
            // leading ?.
            Assert.Equal("CFileId=" + cfId + ";CodeArea=Area;ProductCode=3;ProductVersion=2024.1;HttpMethod=GET;Resource=/Contact/Customer;Query=?$top=2",
                SplunkFormatHelper.Serialize(new HttpRequestMessage(HttpMethod.Get, "http://localhost/accountright/" + cfId.ToString().ToUpper() + "/Contact/Customer?$top=2"), context, "Area"));
            // The id is not in the path: Resource and Query are left out.
            Assert.Equal("CFileId=" + cfId + ";ProductCode=3;ProductVersion=2024.1;HttpMethod=GET",
                SplunkFormatHelper.Serialize(new HttpRequestMessage(HttpMethod.Get, "http://localhost/accountright/Contact"), context));
            // With no id, the whole path is the Resource.
            Assert.Equal("CFileId=;HttpMethod=POST;Resource=/accountright/Contact;Query=",
                SplunkFormatHelper.Serialize(new HttpRequestMessage(HttpMethod.Post, "http://localhost/accountright/Contact"), new TestRequestContext()));
        }

        [Fact]
        public void IsPdfRequestReadsAcceptHeader()
        {
            var pdf = new HttpRequestMessage();
            // The media type is compared without regard to case, so Application/PDF counts.
            pdf.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("Application/PDF"));

            Assert.True(pdf.IsPdfRequest());
            Assert.False(new HttpRequestMessage().IsPdfRequest());
        }

        [Fact]
        public void ApiRequestContextIsReadBackFromTheRequest()
        {
            var request = new HttpRequestMessage();
            var context = new TestRequestContext();

            // A message never given a context returns null.
            Assert.Null(request.GetApiRequestContext());
            request.SetApiRequestContext(context);

            Assert.Same(context, request.GetApiRequestContext());
        }
    }
}
