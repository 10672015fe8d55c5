using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using ZenvaLix.Catalog;
using ZenvaLix.Infrastructure;
using Xunit;

namespace ZenvaLix.Tests
{
    /// <summary>The exchange-rate API's currency exchange rate service against an API answering on the address of its setting.</summary>
    [Collection("database")]
    public class CurrencyConversionTests
    {
        /// <summary>
        /// Asks the service for the rate while the API (on 127.0.0.1:38718, app.config) gives one answer; returns the rate and
        /// the request line the API got. The API is a bare TCP listener: once HtmlSanitizer (AngleSharp) has run in the process,
        /// Mono's HttpListener accepts connections but never hands on their requests.
        /// </summary>
        private static decimal RateBetween(string source, string target, string status, string body, out string requestLine)
        {
            new Request("/");
            var service = ObjectFactory.Instance.Resolve<ICurrencyExchangeRateService>();
            var api = new TcpListener(IPAddress.Loopback, 38718);
            api.Start();
            try
            {
                var answered = Task.Run(() =>
                {
                    using (var client = api.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    {
                        var reader = new StreamReader(stream, Encoding.ASCII);
                        var line = reader.ReadLine();
                        while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                        var answer = Encoding.UTF8.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: " + Encoding.UTF8.GetByteCount(body) + "\r\nConnection: close\r\n\r\n" + body);
                        stream.Write(answer, 0, answer.Length);
                        return line;
                    }
                });
                var rate = service.GetRateBetween(source, target);
                Assert.True(answered.Wait(TimeSpan.FromSeconds(10)), "The API got no request.");
                requestLine = answered.Result;
                return rate;
            }
            finally
            {
                api.Stop();
            }
        }

        [Fact]
        public void The_rate_is_read_from_the_API_s_answer_for_the_target_currency()
        {
            Assert.Equal(0.5m, RateBetween("USD", "EUR", "200 OK", "{\"rates\":{\"EUR\":0.5}}", out var request));
            Assert.Equal("GET /latest?base=USD&symbols=EUR HTTP/1.1", request);
        }

        [Fact]
        public void An_error_answer_leaves_prices_unchanged_and_logs_the_API_s_message()
        {
            using (var log = new Log())
            {
                Assert.Equal(1m, RateBetween("USD", "XXX", "400 Bad Request", "{\"error\":\"Symbols 'XXX' are invalid.\"}", out _));
                Assert.Contains("BadRequest", log.Text);
                Assert.Contains("Symbols 'XXX' are invalid.", log.Text);
            }
        }
    }
}
