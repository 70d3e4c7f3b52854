using System.Windows;

namespace UsbChargeSetting
{
    public partial class App : Application
    {
    }
}
