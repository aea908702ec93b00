/*
 * Wraps one value of type T and raises PropertyChanged named "Value" only when the assigned value
 * differs from the current one.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BRIDATOR.FENREVO.Unterwegs.Common.Models
{
    public class ObservableValueWrapper<T> : INotifyPropertyChanged
    {
        T defaultValue;

        public event PropertyChangedEventHandler PropertyChanged;

        public T Value
        {
            get => defaultValue;
            set
            {
                // object.Equals accepts null on either side, so assigning null over null raises
                // nothing.
                if (object.Equals(defaultValue, value)) return;

                defaultValue = value;
                OnPropertyChanged();
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
