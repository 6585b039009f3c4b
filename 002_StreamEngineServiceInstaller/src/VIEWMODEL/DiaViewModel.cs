using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace StreamEngineService_Installer.VIEWMODEL
{
    /// <summary>
    /// Gives the view and the tools the Burn engine of the running bootstrapper application.
    /// </summary>
    public class DiaViewModel
    {
        private readonly BootstrapperApplication bootstrapper;

        public DiaViewModel(BootstrapperApplication bootstrapper)
        {
            this.bootstrapper = bootstrapper;
        }

        public Engine Engine
        {
            get { return bootstrapper.Engine; }
        }
    }
}
