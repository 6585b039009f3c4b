/*
 * Lists five profile kinds, numbered 0 through 4 in declaration order.
 */
namespace StreamEngineService_Installer.TOOL
{
    public enum VoiceEngineRegType
    {
        ApProfile,
        VoiceEngineServiceProfile,
        SpeakerEffectProfile,
        VoiceEngineV2Profile,
        VoiceEngineInstallerInfo
    }
}
