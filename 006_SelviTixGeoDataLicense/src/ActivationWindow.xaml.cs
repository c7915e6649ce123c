/*
 * Shows the registration ID from the supplied KeyCheck and sends the license key the user types to
 * PutLicKey. Success closes the dialog with DialogResult true, and failure shows the checker's
 * ErrStr.
 */
namespace SelviTix.GeoData.License
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for ActivationWindow.xaml
    /// </summary>
    public partial class ActivationWindow : Window
    {
        public KeyCheck Kc;

        public ActivationWindow(KeyCheck objKc)
        {
            this.Kc = objKc;
            this.InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.textBoxRegID.Text = this.Kc.RegistrationID;
            this.textBoxLicKey.Text = "";
        }

        private void buttonManualAct_Click(object sender, RoutedEventArgs e)
        {
            // On a false result DialogResult stays unset, so the window stays open for another
            // try.
            if (this.Kc.PutLicKey(this.textBoxLicKey.Text))
            {
                MessageBox.Show("Activation Complete", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                this.DialogResult = true;
            }
            else
            {
                MessageBox.Show(this.Kc.ErrStr, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void buttonClose_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult to false closes the window and makes ShowDialog return false.
            this.DialogResult = false;
        }

        private void buttonRegister_Click(object sender, RoutedEventArgs e)
        {
            // Opens the registration page with the shell's default handler and leaves the dialog
            // open.
            System.Diagnostics.Process.Start("http://demo.eleckey.net/registration_activation.aspx");
        }
    }
}
