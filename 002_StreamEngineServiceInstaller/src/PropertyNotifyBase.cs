/*
 * Base for bindable classes: raises PropertyChanged for a named property, and in DEBUG builds
 * looks the name up among the object's properties.
 */
using System.ComponentModel;
using System.Diagnostics;

namespace StreamEngineService_Installer
{
    public abstract class PropertyNotifyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            _ = TypeDescriptor.GetProperties(this)[propertyName];
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied first, so an unsubscribe between the null check and the call
            // cannot leave a null delegate.
            var handler = PropertyChanged;
            if (handler != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }
    }
}
