/*
 * Base for view models that tell bindings about changes. Setters call RaisePropertyChanged, which
 * fires PropertyChanged only when someone has subscribed.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace MistaksInHaramin.Models
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
