/*
 * Base class that gives view models change notification: SetProperty stores a new value and raises
 * PropertyChanged with the calling property's name, but does neither when the value equals the
 * current one.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.CompilerServices;

namespace FenbeLix
{
    /// <summary>
    /// Base des view models : notification des changements de propriétés
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected ObservableObject(bool listenCultureChanges = false)
        {
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Uses the type's default equality, so assigning an equal value again returns false
            // and notifies no one.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }

        protected virtual void OnCultureChanged(CultureInfo culture)
        {
        }
    }
}
