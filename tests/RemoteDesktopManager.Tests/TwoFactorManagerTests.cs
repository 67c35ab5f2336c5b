/*
 * Tests TwoFactorManager's lookups, its validations in data source and server modes, and the
 * saving of edited MFA settings. The class registers itself as Kernel.UIService, so each prompt
 * takes the next queued answer and each configuration dialog returns the configured field. Answers
 * have to be queued in the order the validations prompt. A Duo and Yubico test points both
 * services at a local HTTP process it starts with python3.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using OtpNet;
using Xunit;

namespace RemoteDesktopManager.Tests
{
    /// <summary>
    /// The test answers for the user: each prompt takes the next code (null is a cancel).
    /// </summary>
    public class TwoFactorManagerTests : IUIService
    {
        /// <summary>
        /// Dequeue throws once the queue is empty, so a prompt beyond the queued answers fails the
        /// test.
        /// </summary>
        private readonly Queue<string> codes = new();
        private readonly ConnectionEngine engine;
        private TwoFactorInfo configured;

        public TwoFactorManagerTests()
        {
            // The variable is set before the engine is built, so the settings it stores land in a
            // fresh folder for each test.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory().FullName);
            // Kernel.UIService is static and points at the latest instance, which works only
            // because tests run one at a time.
            Kernel.UIService = this;
            engine = new ConnectionEngine(new BaseConnectionDataSource { Name = "Data source" });
        }

        public bool MainFormReady => true;

        public TwoFactorConfigurationResult ShowTwoFactorConfiguration(TwoFactorAuthenticationType authenticationType)
        {
            return new TwoFactorConfigurationResult(configured);
        }

        public string PromptCode(string title)
        {
            return codes.Dequeue();
        }

        [Fact]
        public void FindsTheDescriptorsAndTheModesLabelAndImage()
        {
            Assert.IsType<DuoTwoFactorDescriptor>(TwoFactorManager.Find(TwoFactorAuthenticationType.Duo));
            Assert.Same(TwoFactorManager.YubikeyDescriptor, TwoFactorManager.FindByName("YubiKey"));
            // An undefined kind gives null instead of throwing.
            Assert.Null(TwoFactorManager.Find((TwoFactorAuthenticationType)99));
            Assert.Equal(("Email", "Mail"), TwoFactorManager.GetMFATypeAndSVG(PasswordManagerAccessTwoFactorMode.Email));
            Assert.Equal((null, null), TwoFactorManager.GetMFATypeAndSVG(PasswordManagerAccessTwoFactorMode.None));
            // For every mode there is either no image name or a name that resolves to SVG markup.
            foreach (PasswordManagerAccessTwoFactorMode mode in Enum.GetValues(typeof(PasswordManagerAccessTwoFactorMode)))
            {
                var (_, svg) = TwoFactorManager.GetMFATypeAndSVG(mode);
                Assert.True(svg == null || ImageResources.GetSvgRaw(svg, ImagePaletteType.Default).Contains("<svg"));
            }
        }

        [Fact]
        public void DataSourceModeAsksForAGoogleAuthenticatorCode()
        {
            var info = new TwoFactorInfo { AuthenticationType = TwoFactorAuthenticationType.GoogleAuthenticator, GoogleAuthenticatorSecret = "JBFHX9CSUMMI2IFV" };
            // The first answer is the TOTP code currently valid for the secret, so the first
            // validation succeeds.
            codes.Enqueue(new Totp(Base32Encoding.ToBytes(info.GoogleAuthenticatorSecret)).ComputeTotp());
            codes.Enqueue("not a code");
            codes.Enqueue(null);
            // All three queued answers must be used up by these calls, as the final Assert.Empty
            // checks.
            Assert.True(TwoFactorManager.ValidateDataSourceMode(engine, info));
            Assert.False(TwoFactorManager.ValidateDataSourceMode(null, info));
            Assert.False(TwoFactorManager.Validate(engine, info));

            // An info that names the kind but holds no secret passes.
            Assert.True(TwoFactorManager.ValidateDataSourceMode(engine, new TwoFactorInfo { AuthenticationType = TwoFactorAuthenticationType.GoogleAuthenticator }));
            Assert.False(TwoFactorManager.ValidateDataSourceMode(engine, new TwoFactorInfo { AuthenticationType = (TwoFactorAuthenticationType)99 }));
            Assert.False(TwoFactorManager.ValidateDataSourceMode(engine, null));
            Assert.Empty(codes);
        }

        [Fact]
        public void DuoAndYubikeyAskTheirServices()
        {
            // The script gets the same integration key, secret and code that the data source and
            // the first prompt use below. Its first output line is the port it listens on.
            var standIn = Process.Start(new ProcessStartInfo("python3", $"{FindStub("twofactor_standin.py")} 0 DIXXXX secret 123456") { RedirectStandardOutput = true });
            try
            {
                var url = "http://localhost:" + standIn.StandardOutput.ReadLine();
                var source = engine.DataSource;
                // Duo settings are taken from the engine's data source, not from the
                // TwoFactorInfo.
                source.DuoApiHostname = url;
                source.DuoIntegrationKey = "DIXXXX";
                source.DuoSecretKey = "secret";
                source.DuoUsername = "ann";
                // "123456" matches the code the script was started with and passes; "654321" does
                // not.
                codes.Enqueue("123456");
                codes.Enqueue("654321");
                Assert.True(TwoFactorManager.ValidateDataSourceMode(engine, new TwoFactorInfo { AuthenticationType = TwoFactorAuthenticationType.Duo }));
                Assert.False(TwoFactorManager.ValidateDataSourceMode(engine, new TwoFactorInfo { AuthenticationType = TwoFactorAuthenticationType.Duo }));

                OptionManager.Options.YubicoValidationUrl = url + "/wsapi/2.0/verify";
                var yubikey = new TwoFactorInfo { AuthenticationType = TwoFactorAuthenticationType.Yubikey, YubikeyPublicId = "cccccccccccb" };
                // The public ID is followed by 32 more characters. The first use passes, the same
                // code a second time fails, and a code whose prefix differs from YubikeyPublicId
                // fails.
                var otp = "cccccccccccb" + new string('d', 32);
                codes.Enqueue(otp);
                codes.Enqueue(otp);
                codes.Enqueue("cccccccccccc" + new string('d', 32));
                Assert.True(TwoFactorManager.Validate(engine, yubikey));
                Assert.False(TwoFactorManager.Validate(engine, yubikey));
                Assert.False(TwoFactorManager.Validate(engine, yubikey));
            }
            finally
            {
                // The kill runs in finally so the process does not outlive a failed assertion.
                standIn.Kill();
            }
        }

        [Fact]
        public void ServerModeNeedsAConfiguredKnownKind()
        {
            // Default values pass, but a Yubikey without a public ID, an undefined kind and null
            // fail.
            Assert.True(TwoFactorManager.ValidateServerMode(new TwoFactorInfo()));
            Assert.True(TwoFactorManager.ValidateServerMode(new TwoFactorInfo { AuthenticationType = TwoFactorAuthenticationType.Yubikey, YubikeyPublicId = "cccccccccccb" }));
            Assert.False(TwoFactorManager.ValidateServerMode(new TwoFactorInfo { AuthenticationType = TwoFactorAuthenticationType.Yubikey }));
            Assert.False(TwoFactorManager.ValidateServerMode(new TwoFactorInfo { AuthenticationType = (TwoFactorAuthenticationType)99 }));
            Assert.False(TwoFactorManager.ValidateServerMode(null));
        }

        [Fact]
        public void EditedMfaIsSavedForTheNextEngine()
        {
            configured = new TwoFactorInfo { AuthenticationType = TwoFactorAuthenticationType.GoogleAuthenticator, GoogleAuthenticatorSecret = "JBFHX9CSUMMI2IFV" };
            // Editing reads the new settings through ShowTwoFactorConfiguration, which returns
            // configured.
            TwoFactorManager.EditDataSourceMFA(engine.DataSource);

            var again = new BaseConnectionDataSource { Name = "Data source" };
            // Only the side effect counts: building an engine over a new source with the same name
            // loads the saved settings into again.Context.
            new ConnectionEngine(again);
            Assert.Equal("JBFHX9CSUMMI2IFV", again.Context.UserSettings.TwoFactorInfo.GoogleAuthenticatorSecret);
        }

        private static string FindStub(string name)
        {
            var folder = AppContext.BaseDirectory;
            // The search walks up from the output folder until a "stubs" folder holding the file
            // is found.
            while (!File.Exists(Path.Combine(folder, "stubs", name)))
            {
                folder = Path.GetDirectoryName(folder);
            }

            return Path.Combine(folder, "stubs", name);
        }
    }
}
