/*
 * Code-behind for a contacts list in the settings drawer. When a mouse event lands on an element
 * bound to a ContactClient, it closes the drawer through the shared MainControlViewModel and
 * passes that contact to the handler on the MainLayout singleton.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PosExecutable.Controls;
using PosExecutable.Models;
using Torlatec.ClientTools.Controls;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;
using Helpers;
using ZenmeTor.Service;
using Torlatec.ClientTools.Util;
using PosExecutable.Controls.Base;
using Xpress;
using Velopack.Sources;

namespace Xpress.Controls.Settings{
    /// <summary>
    /// Interaction logic for ContactsListView.xaml
    /// </summary>
    public partial class ContactsListView : UserControl{
        /// <summary>
        /// Casts DataContext on each access, so it throws if the DataContext is some other type and
        /// yields null when no DataContext is set.
        /// </summary>
        private MainControlViewModel vm => (MainControlViewModel)DataContext;
        public ContactsListView(){
            InitializeComponent();
        }
        
        private void UIElement_OnGotFocus(object sender, RoutedEventArgs e){
            // Marking GotFocus handled stops this routed event from bubbling to ancestor elements.
            e.Handled = true;
        }
        
        private void Contacts_OnContactSelected(object sender, MouseButtonEventArgs e){
            // OriginalSource is the element actually clicked, such as a text element inside an
            // item template, whose DataContext is the bound item. Clicks on anything else, such as
            // padding or a scrollbar, are ignored.
            if(((FrameworkElement)e.OriginalSource).DataContext is not ContactClient){
                return;
            }
            
            var contact = ((FrameworkElement)e.OriginalSource).DataContext as ContactClient;
            if (contact != null){
                vm.IsSettingsDrawerOpen = false;
                MainLayout._singleton.BackPanel_OnContactSelected(contact, EventArgs.Empty);
            };
        }
    }
}
