/*
 * Code-behind for the variant version of the item panel. Clicking a row bound to an
 * InvVariantDetailClient switches the shared Helpers.Globals.VM back to the normal look
 * (IsNormalLook true, IsNormalLookVar false) and raises InvItemSelected with the variant as the
 * sender. The button click handler does the same look switch without raising any event.
 * CloseSidePanels is declared, but the mouse-down handler raises nothing.
 */
using PosExecutable.Models;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ZenmeTor.System;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;
using ZenmeTor.GeneralLedger;
using Torlatec.Common.User;

namespace PosExecutable.Controls.Base
{
    /// <summary>
    /// Denna klass är en kopia av BackPanel men med filter för varianter.
    /// Har lagt till Tillbakaknapp och vorulistaknapp.
    /// </summary>
    public partial class BackPanelVar : UserControl
    {
       private MainControlViewModel viewModel;
        public BackPanelVar()
        {
            InitializeComponent();
            // The DataContext is read once at construction, so a data context assigned or
            // inherited afterwards is not picked up by this field.
            viewModel = DataContext as MainControlViewModel;

        }
        
        //Do not pipe scroll event to parent-listview aka sidepanels
        private void Setter_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }

        private void SearchTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void Items_OnItemSelected(object sender, MouseButtonEventArgs e)
        {
            if (((FrameworkElement)e.OriginalSource).DataContext is InvVariantDetailClient)
            {
                // The look flags are switched before the event fires, so subscribers already see
                // the normal look when they handle it.
                Helpers.Globals.VM.IsNormalLook = true;
                Helpers.Globals.VM.IsNormalLookVar = false;
                var temp = ((FrameworkElement)e.OriginalSource).DataContext as InvVariantDetailClient;
                InvItemSelected?.Invoke(temp, EventArgs.Empty);

            }
        }

        public event EventHandler InvItemSelected;
        private void BackPanelVar_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void Vorulisti_OnClick(object sender, RoutedEventArgs e)
        {
            Helpers.Globals.VM.IsNormalLook = true;
            Helpers.Globals.VM.IsNormalLookVar = false;
        }

        public event EventHandler CloseSidePanels;
    }
}
