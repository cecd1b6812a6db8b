/*
 * Turns a device type name and a newline-separated config string into an IAudioPlayer; each line
 * becomes one element of the config passed to VerintAudio.
 */
using System;

namespace CYLETOR.Ants.App.Model.NVRAudio
{
    public abstract class AudioPlayerFactory
    {
        public const char SPLIT = '\n';
        public static IAudioPlayer GetPlayer(string type, string configString)
        {
            PlayerConfig config = Parse(configString);
            // Parsing ignores case, so "verint" maps to Verint, and an unknown name throws
            // ArgumentException.
            AudioDeviceType audioType = (AudioDeviceType)Enum.Parse(typeof(AudioDeviceType), type, true);
            switch (audioType)
            {
                case AudioDeviceType.Verint:
                    {
                        if (string.IsNullOrEmpty(configString)) return new VerintAudio();
                        return new VerintAudio(config.DeviceConfig);
                    }
            }
            // Others, and any value without a case, fall through to a default VerintAudio.
            return new VerintAudio();
        }

        private static PlayerConfig Parse(string configString)
        {
            if (string.IsNullOrEmpty(configString))
            {
                return new PlayerConfig();
            }
            // "a\nb" gives ["a","b"], and a trailing newline adds an empty last element.
            string[] splitStrings = configString.Split(SPLIT);
            return new PlayerConfig() { DeviceConfig = splitStrings };
        }

        struct PlayerConfig
        {
            public string[] DeviceConfig;
        }
    }
}
