/*
 * Keeps the user's options in one static Options object and stores it as Options.xml in the data
 * folder with an XML serializer. Load replaces that object: from the file when one exists,
 * otherwise with a new set whose trial starts today. Values read before Load are the plain
 * defaults of a new Options. SaveAllOptions overwrites the whole file and needs the data folder to
 * exist.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class OptionManager
    {
        private static readonly XmlSerializer serializer = new(typeof(Options));

        public static string FileName => Path.Combine(ApplicationManager.DataFolder, "Options.xml");

        public static Options Options { get; private set; } = new();

        public static bool AllowMultiInstance => Options.AllowMultiInstance;

        public static void Load()
        {
            if (!File.Exists(FileName))
            {
                // The first launch is the one without an options file: the trial starts there.
                Options = new Options { TrialStartDate = DateTime.Today };
                return;
            }

            using var stream = File.OpenRead(FileName);
            // The serializer builds the object with its constructor first, so an element missing
            // from the file keeps that property's initializer default.
            Options = (Options)serializer.Deserialize(stream);
        }

        public static void SaveAllOptions()
        {
            using var stream = File.Create(FileName);
            serializer.Serialize(stream, Options);
        }
    }

    public class Options
    {
        public bool AllowMultiInstance { get; set; }
        public bool ClearQuickConnectOnExit { get; set; }
        public List<string> QuickConnect { get; set; } = new();
        public Theme Theme { get; set; }
        public NotificationUrgency NotificationUrgency { get; set; } = NotificationUrgency.Normal;
        public bool NotificationDelayUseSystemDefault { get; set; } = true;
        public int NotificationDelay { get; set; } = 5;
        public string ApplicationPasswordHash { get; set; }
        public DateTime TrialStartDate { get; set; }
        /// <summary>
        /// Default loopback port for the browser linker.
        /// </summary>
        public int BrowserLinkerPort { get; set; } = 41414;
        /// <summary>
        /// Default validation endpoint; the Yubikey check appends the id, otp and nonce query
        /// parameters to it.
        /// </summary>
        public string YubicoValidationUrl { get; set; } = "https://api.yubico.com/wsapi/2.0/verify";
        /// <summary>
        /// Null until set, and sent as the id parameter.
        /// </summary>
        public string YubicoClientId { get; set; }
    }
}
