/*
 * Checks that CommonMethod.PostKey takes its server address from the TYPINGMASTER_SERVER variable
 * and posts key, info, language and email to /api/register. It also checks that PostKey returns
 * without throwing when nothing listens. Each test clears the variable in finally, so later tests
 * see no leftover address.
 */
using System;
using System.Net;
using Xunit;

namespace Typing.Master.Core.Tests
{
    public class CommonMethodTests
    {
        [Fact]
        public void PostKeySendsItsFourValuesToTheRegistrationAddress()
        {
            // LocalServer answers a single request and keeps its method, path and body for
            // Received.
            using var server = new LocalServer(200, "");
            Environment.SetEnvironmentVariable("TYPINGMASTER_SERVER", server.Url);
            try
            {
                CommonMethod.PostKey("K3Y", "9876543210|Ann", "English", "ann@example.org");
            }
            finally
            {
                Environment.SetEnvironmentVariable("TYPINGMASTER_SERVER", null);
            }

            string received = server.Received;
            Assert.StartsWith("POST /api/register ", received);
            // The info and email values hold '|' and '@', so they are matched in their URL-encoded
            // form.
            foreach (string field in new[] { "key=K3Y", "info=" + WebUtility.UrlEncode("9876543210|Ann"), "language=English", "email=" + WebUtility.UrlEncode("ann@example.org") })
                Assert.Contains(field, received);
        }

        [Fact]
        public void PostKeySurvivesAnUnreachableServer()
        {
            Environment.SetEnvironmentVariable("TYPINGMASTER_SERVER", LocalServer.Unreachable);
            try
            {
                // Passes as long as no exception escapes; nothing is asserted.
                CommonMethod.PostKey("K3Y", "9876543210|Ann", "English", "ann@example.org");
            }
            finally
            {
                Environment.SetEnvironmentVariable("TYPINGMASTER_SERVER", null);
            }
        }
    }
}
