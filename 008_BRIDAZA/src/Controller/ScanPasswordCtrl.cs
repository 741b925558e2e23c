/*
 * Empty controller class that holds no state; its constructor does nothing.
 */
namespace BRIDAZA.Controller
{
    class ScanPasswordCtrl
    {
        public ScanPasswordCtrl()
        {
               
        }
    }
}
