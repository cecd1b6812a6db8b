/*
 * Lists the audio device kinds and the operations a player offers: managing its target speakers,
 * playing a recorded file, and opening or closing the microphone.
 */
using System;
using System.Net;

namespace CYLETOR.Ants.App.Model.NVRAudio
{
    public enum AudioDeviceType
    {
        Verint,
        Others
    }
    public interface IAudioPlayer
    {
        bool AddAllSpeaker();
        bool AddSpeaker(params Loudspeaker[] speakers);
        bool RemoveSpeaker(params IPAddress[] speakers);
        bool ClearSpeaker();
        bool PlayRecord(string audioFile, TimeSpan duration, bool loopPlay, bool checkPowerSwitch);
        bool StartMIC(bool checkPowerSwitch);
        bool EndMIC(bool checkPowerSwitch);
        bool IsDeviceOn();
    }
}
