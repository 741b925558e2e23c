/*
 * Carries an account name and a logout click handler to a window.
 */
using System.Windows;

namespace SybevanAction.View
{
    public class CsbAccountInfo
    {
        public string AccountName { get; set; }
        public RoutedEventHandler OnLogoutButtonClicked { get; set; }
    }
}
