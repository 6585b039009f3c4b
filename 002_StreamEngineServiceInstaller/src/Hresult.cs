/*
 * Treats any non-negative HRESULT status, including zero, as success.
 */
namespace StreamEngineService_Installer
{
    internal class Hresult
    {
        public static bool Succeeded(int status)
        {
            return status >= 0;
        }
    }
}
