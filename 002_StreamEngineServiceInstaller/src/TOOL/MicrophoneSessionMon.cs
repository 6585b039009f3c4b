/*
 * Holds a process's identity and path along with its audio session state, whose numeric values are
 * fixed explicitly.
 */
namespace StreamEngineService_Installer.TOOL
{
    public struct MicrophoneSessionProcessInfo
    {
        public uint ProcessId;
        public string ProcessName;
        public string ProcessPath;
        public AudioSessionState SessionState;
    }

    public enum AudioSessionState
    {
        Inactive = 0,
        Active = 1,
        Expired = 2
    }
}
