using CentroidAPI;
using System.Windows;

namespace KeyboardJogPanel {
    public partial class App : Application {
    }
}
