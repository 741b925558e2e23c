/*
 * Helpers for raising PropertyChanged from a handler delegate, with SetProperty combining the
 * change check, the assignment and the notification.
 */
namespace PelreLin.Common
{
    using System;
    using System.ComponentModel;

    public static class PropertyChangedEventHandlerExtensions
    {
        public static void RaisePropertyChanged(this PropertyChangedEventHandler self,
                                                object sender, string propName)
        {
            if (self != null)
            {
                self(sender, new PropertyChangedEventArgs(propName));
            }
        }

        /// <summary>
        /// The comparison uses object.Equals, so an equal value, including null replacing null,
        /// leaves storage untouched, raises nothing and returns false. A null handler is allowed
        /// because RaisePropertyChanged checks for it.
        /// </summary>
        public static bool SetProperty<T>(this PropertyChangedEventHandler self,
                                          object sender,
                                          ref T storage, T value,
                                          string propName)
        {
            if (object.Equals(storage, value))
                return false;

            storage = value;
            self.RaisePropertyChanged(sender, propName);
            return true;
        }
    }

}
