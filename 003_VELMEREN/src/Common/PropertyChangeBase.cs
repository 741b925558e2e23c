using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Threading;

namespace VELMEREN.Common
{
    /// <summary>
    /// Abstract class for properties change
    /// Abstract class, you should be inherited from this class
    /// </summary>
    public abstract class PropertyChangeBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Raises the PropertyChanged event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Set the property of propertyname
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="storage">Stored</param>
        /// <param name="value">Value</param>
        /// <param name="propertyName">Property Name</param>
        /// <returns>boolean</returns>
        protected bool SetProperty<T>(ref T storage, T value, string propertyName = null)
        {
            // Object.Equals handles nulls on either side, so setting null over null raises no
            // event.
            if (Object.Equals(storage, value))
            {
                return false;
            }
            storage = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Add the property of propertyname
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="storage">Stored</param>
        /// <param name="value">Value</param>
        /// <param name="propertyName">Property Name</param>
        /// <returns>boolean</returns>
        protected bool AddProperty<T>(ref List<T> storage, T value, string propertyName = null)
        {
            // This compares the whole list with the single item, which is equal only when both are
            // null; in practice the item is always added, and duplicates are allowed.
            if (Object.Equals(storage, value))
            {
                return false;
            }
            // Adding to the list in place does not replace the list reference, so bindings that
            // only watch the property see it solely through the event below.
            storage.Add(value);
            this.OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Insert the property of propertyname
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="storage">Stored</param>
        /// <param name="value">Value</param>
        /// <param name="propertyName">Property Name</param>
        /// <returns>boolean</returns>
        protected bool InsertProperty<T>(ref List<T> storage, T value,int index, string propertyName = null)
        {
            if (Object.Equals(storage, value))
            {
                return false;
            }
            // Insert throws ArgumentOutOfRangeException when index is below 0 or greater than the
            // list count.
            storage.Insert(index, value);
            this.OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Remove the property of propertyname
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="storage">Stored</param>
        /// <param name="value">Value</param>
        /// <param name="propertyName">Property Name</param>
        /// <returns>boolean</returns>
        protected bool RemoveProperty<T>(ref List<T> storage, T value, string propertyName = null)
        {
            if (Object.Equals(storage, value))
            {
                return false;
            }

            // The event is raised even when the value was not in the list and nothing was removed.
            storage.Remove(value);
            this.OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Object property changed
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        protected void OnPropertyChanged(string propertyName = null)
        {
            // Copying the handler to a local first keeps an unsubscribe on another thread from
            // nulling it between the check and the call.
            var eventHandler = this.PropertyChanged;
            if (eventHandler != null)
            {
                eventHandler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
