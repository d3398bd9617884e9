/*
 * Code-behind for a panel that lists inventory items. Clicking an item whose data context is an
 * InvItemClient raises InvItemSelected with that item. A mouse-down on the panel raises
 * CloseSidePanels so a host can close its side panels. The scroll and search-text handlers take no
 * action.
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
    /// Interaction logic for BackPanel.xaml
    /// </summary>
    public partial class BackPanel : UserControl
    {
        public BackPanel()
        {
            InitializeComponent();
        }
        
        //Do not pipe scroll event to parent-listview aka sidepanels
        private void Setter_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }

        private void SearchTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var a = DataContext;
        }

        private void Items_OnItemSelected(object sender, MouseButtonEventArgs e)
        {
            // OriginalSource is the innermost element clicked, so its DataContext is the bound row
            // item; a click on anything not bound to an InvItemClient raises nothing.
            if (((FrameworkElement)e.OriginalSource).DataContext is InvItemClient)
            {
                var temp = ((FrameworkElement)e.OriginalSource).DataContext as InvItemClient;
                // The item is passed as the sender, not in the event args, so subscribers must
                // cast the sender to InvItemClient.
                InvItemSelected?.Invoke(temp, EventArgs.Empty);
            }
        }

        public event EventHandler InvItemSelected;
        private void BackPanel_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            CloseSidePanels?.Invoke(sender, e);
        }

        public event EventHandler CloseSidePanels;
    }
    
    //Set this up to support more event types.
    public class UIButtonEventArgs : EventArgs
    {
        public string message;
    }
}
