using System.Resources;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Security.Principal;
using TORDETEC.Common;

namespace TORDETEC {
    public partial class App {

    }
}
