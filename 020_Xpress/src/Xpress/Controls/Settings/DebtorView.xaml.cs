/*
 * Code-behind for choosing, checking and creating the debtor on the shared MainControlViewModel.
 * An account typed into debtorTextBox, or a name picked in the debtorNameTextBox combo box by
 * click or Enter, is looked up in vm.Debtors. A blocked account raises an error dialog and falls
 * back to the entry for vm.Config.DefaultAccount. Other typed accounts go to MainLayout's
 * SetDebtorFromDebtorCard. The create button inserts the edited debtor through the CRUD api and
 * adds it to the list. NotDropped is shared by the selection and drop-down-closed handlers so that
 * a close does not apply a selection a second time.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MaterialDesignThemes.Wpf;
using PosExecutable;
using PosExecutable.Controls;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using ZenmeTor.Service;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using WPFLocalizeExtension.Engine;
using Xpress;
using Helpers;

namespace Xpress.Controls.Settings{
    /// <summary>
    /// Interaction logic for DebtorView.xaml
    /// </summary>
    public partial class DebtorView : UserControl{
        /// <summary>
        /// Taken once from MainLayout.GetApi in the constructor; only the create button uses it.
        /// </summary>
        private ZenmeTor.System.CrudAPI api;
        private MainControlViewModel vm => (MainControlViewModel)DataContext;

        /// <summary>
        /// Set to false by debtorNameTextBox_SelectionChanged when a selection happens while the
        /// list is open, and reset to true by debtorNameTextBox_DropDownClosed.
        /// </summary>
        private bool NotDropped = true;
        public DebtorView(){
            InitializeComponent();
            api = MainLayout.GetApi;
        }

        /// <summary>
        /// The lookup runs only at lengths 7 and 10. For example, typing the seventh character runs
        /// it, the eighth and ninth do nothing, and the tenth runs it again. Unknown accounts of
        /// those lengths still go to SetDebtorFromDebtorCard through the final else.
        /// </summary>
        private async void TextBoxBase_OnTextChanged(object sender, TextChangedEventArgs e){
            var newDebtor = ((TextBox)sender).Text;

            if (newDebtor.Length == 7 || newDebtor.Length == 10){
                // DebtorIsVerified must be true before DebtorIsBlocked is called, because
                // DebtorIsBlocked reads Blocked on the lookup result.
                if (DebtorIsVerified(newDebtor) && !DebtorIsBlocked(newDebtor)) await MainLayout._singleton.SetDebtorFromDebtorCard(newDebtor);
                
                else if (DebtorIsVerified(newDebtor) && DebtorIsBlocked(newDebtor)) {
                    // ShowDialog blocks until the user closes the prompt, and only then is the
                    // default debtor restored. Writing debtorTextBox.Text raises this handler
                    // again with the default account.
                    new DialogPrompt(Globals.SetjaLinubilIStrenginn(LocalizeDictionary.Instance.GetLocalizedObject("AccountIsClosed", null, LocalizeDictionary.Instance.Culture).ToString(),50),MessageType.Error,MessageButtons.Ok).ShowDialog();
                    vm.Debtor = vm.Debtors.SingleOrDefault(d => d.Account == vm.Config.DefaultAccount);
                    debtorTextBox.Text = vm.Debtor.Account;
                    vm.DebtorIsVerified = true;
                    vm.DebtorIsEditable = false;
                    
                }else {
                    await MainLayout._singleton.SetDebtorFromDebtorCard(newDebtor);
                }
                
                
            }

            // Syncs the name box only when the current debtor has a non-empty name.
            if(vm != null && vm.Debtor != null && vm.Debtor.Name != ""){
                debtorNameTextBox.Text = vm.Debtor?.Name;
              
            }
            
            // Clearing the field still passes the empty string to SetDebtorFromDebtorCard.
            if (vm != null && newDebtor.Length <= 0){
                await MainLayout._singleton.SetDebtorFromDebtorCard(newDebtor);
                debtorTextBox.SelectAll();
            }
        }
        
        private void TextBoxName_OnTextChanged(object sender, TextChangedEventArgs e){
            // vm is null until a MainControlViewModel is set as DataContext, so an early text
            // change is ignored.
            if (vm != null){
                vm.DebtorNameIsEditable = true;
            }
        }
        
        /// <summary>
        /// Payment is set from the first Globals.ErMedSersmidi check that returns true, with a
        /// fixed default otherwise. The name comes from the combo box text. vm.Debtor must already
        /// be set.
        /// </summary>
        private async void CreateDebtorBtn_OnClick(object sender, RoutedEventArgs e){
            if(Globals.ErMedSersmidi("GÁP Hjólabúðin Reiðhjólaverslun") == true){
                 vm.Debtor.Payment = "GAPV";
            } else if (Globals.ErMedSersmidi("Weldedor") == true){
                vm.Debtor.Payment = "CMAN";
            } else{
                vm.Debtor.Payment = "Staðgreitt";
            }
            vm.Debtor.Name = debtorNameTextBox.Text;
            
            
            var isInserted = await api.Insert(vm.Debtor);
            // Editing is locked and the list updated only when the insert reports
            // ErrorCodes.Succes; any other code leaves the debtor editable.
            if (isInserted == ErrorCodes.Succes){
                vm.DebtorIsEditable = false;
                vm.DebtorIsVerified = true;
            
                await api.Read(vm.Debtor);
                // vm.Debtors is reassigned to the previous sequence plus the new debtor, ordered
                // by Name, rather than being changed in place.
                vm.Debtors = vm.Debtors.Append(vm.Debtor).OrderBy(c => c.Name);
                
            }
        }
       

        private void debtorNameTextBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
            var box = sender as ComboBox;
            NotDropped = box.IsDropDownOpen == false;
            
            // Only selections made with the list open are applied here. TextBoxName_OnTextChanged
            // is reused with null arguments because it does not read them.
            if (box.IsDropDownOpen)
            {
             getDebtorName();
             TextBoxName_OnTextChanged(sender, null);
            }
                       
        }
        
        /// <summary>
        /// SingleOrDefault expects at most one debtor per account and throws if an account appears
        /// more than once.
        /// </summary>
        private bool DebtorIsVerified(string deb) => vm.Debtors.SingleOrDefault(d => d.Account == deb) != null;
        
        private bool DebtorIsBlocked(string deb) => vm.Debtors.SingleOrDefault(d => d.Account == deb).Blocked;

        /// <summary>
        /// The blocked flag is read from MainLayout._singleton.debtors by account, not from the
        /// selected item. A blocked account gets the same dialog and default-account fallback as
        /// typed entry.
        /// </summary>
        private void getDebtorName() {
            
            if (debtorNameTextBox.SelectedItem != null)
                {
                    string debtorAccount = (debtorNameTextBox.SelectedItem as DebtorClient).Account;
                    
            
                    if(!(MainLayout._singleton.debtors.Get<DebtorClient>(debtorAccount).Blocked)){
                        vm.Debtor = debtorNameTextBox.SelectedItem as DebtorClient;
                        vm.DebtorNameIsEditable = false;
                        vm.DebtorIsVerified = true;
                       
                    }else{
                        new DialogPrompt(Globals.SetjaLinubilIStrenginn(LocalizeDictionary.Instance.GetLocalizedObject("AccountIsClosed", null, LocalizeDictionary.Instance.Culture).ToString(),50),MessageType.Error,MessageButtons.Ok).ShowDialog();
                        vm.Debtor = vm.Debtors.SingleOrDefault(d => d.Account == vm.Config.DefaultAccount);
                        debtorTextBox.Text = vm.Debtor.Account;
                        vm.DebtorIsVerified = true;
                        vm.DebtorIsEditable = false;
                        
                    }
                }
            
        }
        
        private void debtorNameTextBox_DropDownClosed(object sender, EventArgs e)
        {
            // when clicking on a name the comboBox getting closed.
            // this if-statment is HACK to checking if the event is closing
            // because a keyDown:Enter or mouseClick.
            if (NotDropped == true) {
            getDebtorName();
            }
            
            // Resetting after every close means the next selection is judged afresh.
            NotDropped = true;
            
            
        }

        private void debtorNameTextBox_KeyDown(object sender, KeyEventArgs e)
        {
           
            // Pressing Enter applies the same rules as getDebtorName. Marking the key handled
            // stops the combo box from processing Enter further.
            if (e.Key == Key.Enter && debtorNameTextBox.SelectedItem != null)
                {
                    string debtorAccount = (debtorNameTextBox.SelectedItem as DebtorClient).Account;
                    
            
                    if(!(MainLayout._singleton.debtors.Get<DebtorClient>(debtorAccount).Blocked)){
                        vm.Debtor = debtorNameTextBox.SelectedItem as DebtorClient;
                        vm.DebtorNameIsEditable = false;
                        vm.DebtorIsVerified = true;
                       
                    }else{
                        new DialogPrompt(Globals.SetjaLinubilIStrenginn(LocalizeDictionary.Instance.GetLocalizedObject("AccountIsClosed", null, LocalizeDictionary.Instance.Culture).ToString(),50),MessageType.Error,MessageButtons.Ok).ShowDialog();
                        vm.Debtor = vm.Debtors.SingleOrDefault(d => d.Account == vm.Config.DefaultAccount);
                        debtorTextBox.Text = vm.Debtor.Account;
                        vm.DebtorIsVerified = true;
                        vm.DebtorIsEditable = false;
                        
                    }

                    e.Handled = true;
                }
        }
    }
}
