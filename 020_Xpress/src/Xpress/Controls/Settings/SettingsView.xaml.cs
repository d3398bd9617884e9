/*
 * Code-behind for a settings panel. Its click handlers open modal dialogs for reports, deposits,
 * time registration and terminal pairing, each given this view's DataContext. A PIN prompt loop
 * guards the switch to the edit layout. Other handlers trigger a cache resync and set a global
 * external-terminal override flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Elvelix.Controls.Base;
using PosExecutable;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using Xpress.Controls.Base;

namespace Xpress.Controls.Settings
{
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>
    public partial class SettingsView : UserControl
    {
        /// <summary>
        /// The cast runs on every access. A DataContext of another type throws here, and a null one
        /// makes later member access fail.
        /// </summary>
        private MainControlViewModel vm => (MainControlViewModel)DataContext;
        
        public SettingsView()
        {
            InitializeComponent();
        }
        
        private void RegisterSettlementReport_OnClick(object sender, RoutedEventArgs e)
        {
            // The dialog gets this view's DataContext so it reads the same view model, and
            // ShowDialog blocks until it closes.
            var registerSettlementReport = new AdvancedRegisterSettlementReport();
            registerSettlementReport.DataContext = base.DataContext;
            
            registerSettlementReport.ShowDialog();
        }

        private void GetSales_OnClick(object sender, RoutedEventArgs e)
        {
            SalesReport salesReport = new SalesReport();
            salesReport.DataContext = DataContext;
            salesReport.ShowDialog();
        }

        private void EditView_OnClick(object sender, RoutedEventArgs e)
        {
            // The loop prompts again after each wrong PIN. Cancelling or closing the prompt (a
            // false or null dialog result) exits without changing the layout.
            while (true)
            {
                var prompt = new PinPrompt();
                if (!prompt.ShowDialog().GetValueOrDefault()) break;

                // Only an exact, case-sensitive string match with the configured PIN switches to
                // the edit grid.
                if (prompt.resultText == vm.Config.EditViewPin)
                {
                    vm.setMainLayoutVisibility(MainLayoutGrid.EditGrid);
                    break;
                }

                // After the warning is dismissed, the loop shows a fresh prompt.
                new DialogPrompt("Pin ekki rétt.", MessageType.Warning, MessageButtons.Ok).ShowDialog();
            }
        }
        
        private void PairingWindow_OnClick(object sender, RoutedEventArgs e)
        {
            // The pairing window is chosen by this computer's terminal type, compared exactly
            // against "Teya" and "Adyen". Any other value, including null, falls through to the
            // default PairingWindow.
            var computer = Helpers.Globals.VM.ComputerList.getComputerSettings();
            
            if (computer.TerminalType == "Teya")
            {
                var pairingWindow = new TeyaPairingWindow(vm);
                ((TeyaPairingWindow)pairingWindow).DataContext = DataContext;
                ((TeyaPairingWindow)pairingWindow).ShowDialog();
                
                return;
            }

            if (computer.TerminalType == "Adyen")
            {
                var pairingWindow = new AdyenPairingWindow(vm);
                ((AdyenPairingWindow)pairingWindow).DataContext = DataContext;
                ((AdyenPairingWindow)pairingWindow).ShowDialog();
                
                return;
            }
            
            var pairingWindowMagellan = new PairingWindow(vm);
            ((PairingWindow)pairingWindowMagellan).DataContext = DataContext;
            ((PairingWindow)pairingWindowMagellan).ShowDialog();
            
            
        }

        private void Deposit_OnClick(object sender, RoutedEventArgs e)
        {
            var depositWindow = new DepositWindow(vm);
            depositWindow.DataContext = DataContext;
            depositWindow.ShowDialog();
        }

        private void RefreshCache_OnClick(object sender, RoutedEventArgs e)
        {
            // The resync runs on the static MainLayout instance rather than on this view's
            // DataContext.
            PosExecutable.Controls.MainLayout._singleton.resyncCache();
        }

        private void EmployeeTimeRegister_OnClick(object sender, RoutedEventArgs e)
        {
            var timeRegisterPrompt = new EmployeeTimeRegisterPrompt(vm);
            timeRegisterPrompt.DataContext = DataContext;
            timeRegisterPrompt.ShowDialog();
        }

        private void ExternalTerminalOverride_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so an indeterminate (null) toggle counts as off.
            Helpers.Globals.UseExternalTerminalOverride = ExternalTerminalOverrideToggle.IsChecked == true;
        }
    }
}
