/*
 * Implements one check per two-factor type behind a shared base. Each descriptor reports its type
 * and display name, and ValidateDataSourceMode prompts through Kernel.UIService and checks the
 * input against a TwoFactorInfo. The none check passes without prompting, the TOTP check verifies
 * locally with OtpNet, and the YubiKey and Duo checks make a blocking HTTP call to a validation
 * service. Kernel.UIService must be registered before any prompting check runs, and none of these
 * checks reads the engine argument.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Daldevel.RemoteDesktopManager.Managers;
using OtpNet;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One kind of two-factor check. A data source check asks the user for a code through the UI
    /// service; a cancelled prompt fails.
    /// </summary>
    public abstract class BaseTwoFactorDescriptor
    {
        public abstract TwoFactorAuthenticationType AuthenticationType { get; }
        public abstract string Name { get; }
        public abstract bool ValidateDataSourceMode(ConnectionEngine engine, TwoFactorInfo info);
    }

    public class NoTwoFactorDescriptor : BaseTwoFactorDescriptor
    {
        public override TwoFactorAuthenticationType AuthenticationType => TwoFactorAuthenticationType.None;
        public override string Name => "None";

        public override bool ValidateDataSourceMode(ConnectionEngine engine, TwoFactorInfo info)
        {
            return true;
        }
    }

    public class GoogleAuthenticatorTwoFactorDescriptor : BaseTwoFactorDescriptor
    {
        public override TwoFactorAuthenticationType AuthenticationType => TwoFactorAuthenticationType.GoogleAuthenticator;
        public override string Name => "Google Authenticator";

        public override bool ValidateDataSourceMode(ConnectionEngine engine, TwoFactorInfo info)
        {
            var code = Kernel.UIService.PromptCode(Name);
            // The stored secret is Base32. The RFC network-delay window also accepts the code of
            // one step before or after the current one, so a code typed just as it rolls over
            // still passes. A null code returns false before the secret is decoded.
            return code != null && new Totp(Base32Encoding.ToBytes(info.GoogleAuthenticatorSecret))
                .VerifyTotp(code.Trim(), out _, VerificationWindow.RfcSpecifiedNetworkDelay);
        }
    }

    public class YubikeyTwoFactorDescriptor : BaseTwoFactorDescriptor
    {
        public override TwoFactorAuthenticationType AuthenticationType => TwoFactorAuthenticationType.Yubikey;
        public override string Name => Properties.StaticResources.YubiKey;

        public override bool ValidateDataSourceMode(ConnectionEngine engine, TwoFactorInfo info)
        {
            // A cancelled prompt gives null through ?., and whitespace around a pasted OTP is
            // removed before the prefix test.
            var otp = Kernel.UIService.PromptCode(Name)?.Trim();
            // An OTP starts with the public id of the key that made it: another key's is refused
            // without asking the validation server.
            if (otp == null || !otp.StartsWith(info.YubikeyPublicId, StringComparison.Ordinal))
            {
                return false;
            }

            // A fresh random nonce for each request. The check at the end requires the answer to
            // echo it, so an answer for some other nonce does not count.
            var nonce = Guid.NewGuid().ToString("N");
            var options = OptionManager.Options;
            using var client = new HttpClient();
            // .Result blocks the calling thread until the service answers.
            var answer = client.GetStringAsync($"{options.YubicoValidationUrl}?id={options.YubicoClientId}&otp={otp}&nonce={nonce}").Result;
            // Both substrings must appear: status=OK alongside a different nonce still fails.
            return answer.Contains("status=OK") && answer.Contains("nonce=" + nonce);
        }
    }

    /// <summary>
    /// Checks a Duo passcode with the Auth API. The API hostname may carry its own scheme;
    /// without one it is reached over https.
    /// </summary>
    public class DuoTwoFactorDescriptor : BaseTwoFactorDescriptor
    {
        private const string AuthPath = "/auth/v2/auth";

        public override TwoFactorAuthenticationType AuthenticationType => TwoFactorAuthenticationType.Duo;
        public override string Name => Properties.StaticResources.Duo;

        public override bool ValidateDataSourceMode(ConnectionEngine engine, TwoFactorInfo info)
        {
            var passcode = Kernel.UIService.PromptCode(Name);
            if (passcode == null)
            {
                return false;
            }

            var api = new Uri(info.DuoApiHostname.Contains("://") ? info.DuoApiHostname : "https://" + info.DuoApiHostname);
            // The parameters in key order, as the request signature wants them.
            var body = $"factor=passcode&passcode={Uri.EscapeDataString(passcode.Trim())}&username={Uri.EscapeDataString(info.DuoUsername)}";
            // RFC 1123 format in UTC. The same string goes into both the Date header and the
            // signed text, so the two always match.
            var date = DateTime.UtcNow.ToString("r");
            // The signed text is five lines: date, method, lower-case authority (including any
            // non-default port), path and body.
            var canonical = string.Join("\n", date, "POST", api.Authority.ToLowerInvariant(), AuthPath, body);
            // HMAC-SHA1 of that text, keyed with the secret key, written as lower-case hex.
            var signature = Convert.ToHexString(HMACSHA1.HashData(Encoding.UTF8.GetBytes(info.DuoSecretKey), Encoding.UTF8.GetBytes(canonical))).ToLowerInvariant();

            using var request = new HttpRequestMessage(HttpMethod.Post, new Uri(api, AuthPath));
            request.Content = new StringContent(body, Encoding.UTF8, "application/x-www-form-urlencoded");
            request.Headers.Add("Date", date);
            // Basic credentials with the integration key as user name and the signature as
            // password.
            request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes($"{info.DuoIntegrationKey}:{signature}")));
            using var client = new HttpClient();
            using var response = client.Send(request);
            // The body is parsed whatever the status code. A reply without stat, response or
            // result makes GetProperty throw, so the check ends in an exception rather than false.
            using var json = JsonDocument.Parse(response.Content.ReadAsStream());
            // Passes only when the call succeeded and the result is allow; for example, stat OK
            // with result deny fails.
            return json.RootElement.GetProperty("stat").GetString() == "OK"
                && json.RootElement.GetProperty("response").GetProperty("result").GetString() == "allow";
        }
    }
}
