/*
 * Base for bindable classes. SetProperty stores a value and raises PropertyChanged only when the
 * value differs. The list helpers change a List<T> and raise the event unless the list itself
 * equals the item.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace TORDETEC.Common
{
    public abstract class PropertyChangeBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T storage, T value, string propertyName = null)
        {
            // object.Equals compares value types and strings by value, so assigning an equal value
            // returns false and raises nothing.
            if (object.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }

        protected bool AddProperty<T>(ref List<T> storage, T value, string propertyName = null)
        {
            if (object.Equals(storage, value))
            {
                return false;
            }

            storage.Add(value);
            this.OnPropertyChanged(propertyName);
            return true;
        }

        protected bool InsertProperty<T>(ref List<T> storage, T value, int index, string propertyName = null)
        {
            if (object.Equals(storage, value))
            {
                return false;
            }

            storage.Insert(index, value);
            this.OnPropertyChanged(propertyName);
            return true;
        }

        protected bool RemoveProperty<T>(ref List<T> storage, T value, string propertyName = null)
        {
            if (object.Equals(storage, value))
            {
                return false;
            }

            // The event is raised whether or not Remove found the item.
            storage.Remove(value);
            this.OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged(string propertyName = null)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null reference; a null name is passed on unchanged.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
