/*
 * A settings dialog that reads the current configuration through the main window when it loads and
 * fills its text boxes and checkbox. On submit it writes those values back as an XML document to
 * the main window's config file. UsePLC has no control here, so it is copied from the main
 * window's config to keep it in the saved file. Submit closes with a true dialog result and Cancel
 * with false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.Xml.Linq;

namespace RalraRix
{
    /// <summary>
    /// Interaction logic for ConfigForm.xaml
    /// </summary>
    public partial class ConfigForm : Window
    {
        Config conf;
        MainWindow mainWindow;
        public ConfigForm()
        {
            InitializeComponent();
            mainWindow = (MainWindow)Application.Current.MainWindow;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            String error = "";
            // The error text is passed by reference but never checked here, so the returned config
            // is used whatever it reports.
            conf = mainWindow.ReadConfig(ref error);

            txtPCName.Text = conf.PCName;
            txtPwsPort.Text = conf.PSPort;
            txtPwsBaudrate.Text = conf.PSBaudrate.ToString();
            txtRelayPort.Text = conf.RelayPort;
            cmbUseDB.IsChecked = conf.UseDB;
        }

        private void Submit_Click(object sender, RoutedEventArgs e)
        {
            // If any required field is empty, submit does nothing and the dialog stays open with
            // nothing saved.
            if (txtPCName.Text == "" || txtPwsPort.Text == "" || txtPwsBaudrate.Text == "" || txtRelayPort.Text == "")
            {
                return;
            }
            SaveConfig();
            this.DialogResult = true;

        }

        public void SaveConfig()
        {
            XDocument xdoc = new XDocument();
            // UsePLC is read from mainWindow.config rather than from conf.
            XElement xnode = new XElement("Config",
                new XElement("PCName", txtPCName.Text),
                new XElement("PSPort", txtPwsPort.Text),
                new XElement("PSBaudrate", txtPwsBaudrate.Text),
                new XElement("RelayPort", txtRelayPort.Text),
                new XElement("UseDB", cmbUseDB.IsChecked),
                new XElement("UsePLC", mainWindow.config.UsePLC));

            xdoc.Add(xnode);
            xdoc.Save(mainWindow.ConfigFile);
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void txtSerialStart_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only the last typed character is checked, so "a" is blocked and "5" is accepted.
            if (!Char.IsDigit(e.Text, (e.Text.Length - 1)))
            {
                e.Handled = true;
            }
        }


        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void CommandBinding_Close(object sender, ExecutedRoutedEventArgs e)
        {
            // Closing the window this way leaves DialogResult unset.
            SystemCommands.CloseWindow(this);
        }

    }
}
