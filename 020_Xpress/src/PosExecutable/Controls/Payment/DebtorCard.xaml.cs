/*
 * Lets the cashier choose the debtor account for a sale, either by typing an account number or by
 * picking a name from the name ComboBox, and writes the result into the MainControlViewModel held
 * in DataContext. Typed numbers of length 7 or 10 are checked against vm.Debtors and passed to
 * MainLayout._singleton.SetDebtorFromDebtorCard, unless the account is blocked. Name picks are
 * checked against the blocked flag in MainLayout._singleton.debtors. Any blocked account shows an
 * error dialog and falls back to the configured default account.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Xpress.Controls.Payment;
using Xpress.Models;
using PosExecutable;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using System.Windows.Input;
using WPFLocalizeExtension.Engine;
using Helpers;

namespace PosExecutable.Controls.Payment
{
    /// <summary>
    /// Interaction logic for DebtorCard.xaml
    /// </summary>
    public partial class DebtorCard : UserControl
    {
        /// <summary>
        /// The cast throws if DataContext holds any type other than MainControlViewModel, and vm is
        /// null while DataContext is unset; the null checks in the text handlers rely on that.
        /// </summary>
        private MainControlViewModel vm => (MainControlViewModel) DataContext;

        /// <summary>
        /// Set to false when a selection is made while the list is open, so
        /// debtorNameTextBox_DropDownClosed does not apply that selection a second time; the close
        /// handler then resets it to true.
        /// </summary>
        private bool NotDropped = true;
        public DebtorCard()
        {
            InitializeComponent();


        }
        
        private void DebtorButton_OnClick(object sender, RoutedEventArgs e)
        {
            // The card does not resize itself; its owner handles this event and does the
            // expanding.
            ToggleExpandRequested?.Invoke(this, EventArgs.Empty);
        }
        
        public event EventHandler? ToggleExpandRequested;
        


        /// <summary>
        /// Example: "1234567" that is known and not blocked goes to SetDebtorFromDebtorCard; if it
        /// is known and blocked, the default account is restored; if it is unknown, it is still
        /// passed on. Text of any other non-zero length is not looked up.
        /// </summary>
        private async void TextBoxBase_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var newDebtor = ((TextBox)sender).Text;


            if (newDebtor.Length == 7 || newDebtor.Length == 10)
            {
                if (DebtorIsVerified(newDebtor) && !DebtorIsBlocked(newDebtor))
                {

                    await MainLayout._singleton.SetDebtorFromDebtorCard(newDebtor);

                }
                else if (DebtorIsVerified(newDebtor) && DebtorIsBlocked(newDebtor))
                {
                    var dia = new DialogPrompt(Globals.SetjaLinubilIStrenginn($"{WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("AccountIsClosed", null, LocalizeDictionary.Instance.Culture)}", 50), MessageType.Error, MessageButtons.Ok);
                    dia.ShowDialog();
                    // Writing debtorTextBox.Text below raises this handler again, now with the
                    // default account's number.
                    vm.Debtor = vm.Debtors.SingleOrDefault(d => d.Account == vm.Config.DefaultAccount);
                    debtorTextBox.Text = vm.Debtor.Account;
                    // The fallback account is marked as verified and locked, so the blocked number
                    // cannot simply be typed back in.
                    vm.DebtorIsVerified = true;
                    vm.DebtorIsEditable = false;
                }
                else
                {

                    await MainLayout._singleton.SetDebtorFromDebtorCard(newDebtor);
                }


            }

            // Skips the name update when there is no current Debtor or its name is empty.
            if (vm != null && vm.Debtor != null && vm.Debtor.Name != "")
            {
                debtorNameTextBox.Text = vm.Debtor?.Name;
                
            }

            // Cleared text is also passed on; selecting all afterwards means the next keystrokes
            // replace whatever the box then shows.
            if (vm != null && newDebtor.Length <= 0)
            {
                await MainLayout._singleton.SetDebtorFromDebtorCard(newDebtor);
                debtorTextBox.SelectAll();
            }
        }

        /// <summary>
        /// Enter repeats the same blocked check as getDebtorName. e.Handled is set only when an
        /// item is selected, so Enter with no selection still reaches other handlers.
        /// </summary>
        private void TextBoxName_OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (debtorNameTextBox.SelectedItem is not null)
                {
                    // The blocked flag is read from MainLayout._singleton.debtors by the selected
                    // item's account, not from the item itself.
                    if (MainLayout._singleton.debtors.Get<Torlatec.ClientTools.DataModel.DebtorClient>((debtorNameTextBox.SelectedItem as Torlatec.ClientTools.DataModel.DebtorClient).Account).Blocked is not true)
                    {
                        vm.Debtor = debtorNameTextBox.SelectedItem as Torlatec.ClientTools.DataModel.DebtorClient;
                        vm.DebtorNameIsEditable = false;
                        vm.DebtorIsVerified = true;
                    }
                    else
                    {
                        var dia = new DialogPrompt(Globals.SetjaLinubilIStrenginn($"{WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("AccountIsClosed", null, LocalizeDictionary.Instance.Culture)}", 50), MessageType.Error, MessageButtons.Ok);
                        dia.ShowDialog();
                        vm.Debtor = vm.Debtors.SingleOrDefault(d => d.Account == vm.Config.DefaultAccount);
                        debtorTextBox.Text = vm.Debtor.Account;
                        debtorNameTextBox.Text = vm.Debtor?.Name;
                        vm.DebtorIsVerified = true;
                        vm.DebtorIsEditable = false;
                    }
                    e.Handled = true;
                }



            }
        }

        /// <summary>
        /// This also runs from debtorNameTextBox_SelectionChanged with null event args, after
        /// getDebtorName, so DebtorNameIsEditable ends up true there.
        /// </summary>
        private void TextBoxName_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm != null)
            {
                vm.DebtorNameIsEditable = true;
            }

        }

        public event EventHandler<TextArgs>? DebtorFound;
        public event EventHandler? DebtorCreated;

        private void CreateDebtorBtn_OnClick(object sender, RoutedEventArgs e)
        {
            // The typed name is copied onto vm.Debtor before DebtorCreated is raised, so handlers
            // see it.
            vm.Debtor.Name = debtorNameTextBox.Text;
            DebtorCreated?.Invoke(sender, e);
        }

        private void debtorNameTextBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var tb = sender as ComboBox;
            // Records whether the list was closed when the selection changed.
            NotDropped = !tb.IsDropDownOpen;
            if (tb.IsDropDownOpen)
             {
                getDebtorName();
                TextBoxName_OnTextChanged(sender, null);
             }
        }

        /// <summary>
        /// SingleOrDefault throws if two debtors share the same account.
        /// </summary>
        private bool DebtorIsVerified(string deb) => vm.Debtors.SingleOrDefault(d => d.Account == deb) != null;
        /// <summary>
        /// Call this only after DebtorIsVerified has returned true, as the text handler does,
        /// because it reads Blocked from the single match.
        /// </summary>
        private bool DebtorIsBlocked(string deb) => vm.Debtors.SingleOrDefault(d => d.Account==deb).Blocked ;
        private void getDebtorName()
        {
            // Without a selected item nothing changes.
            if (debtorNameTextBox.SelectedItem is not null)
            {
                if (MainLayout._singleton.debtors.Get<Torlatec.ClientTools.DataModel.DebtorClient>((debtorNameTextBox.SelectedItem as Torlatec.ClientTools.DataModel.DebtorClient).Account).Blocked is not true)
                {
                    vm.Debtor = debtorNameTextBox.SelectedItem as Torlatec.ClientTools.DataModel.DebtorClient;
                    vm.DebtorNameIsEditable = false;
                    vm.DebtorIsVerified = true;
                }
                else
                {
                    var dia = new DialogPrompt(Globals.SetjaLinubilIStrenginn($"{WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("AccountIsClosed", null, LocalizeDictionary.Instance.Culture)}", 50), MessageType.Error, MessageButtons.Ok);
                    dia.ShowDialog();
                    vm.Debtor = vm.Debtors.SingleOrDefault(d => d.Account == vm.Config.DefaultAccount);
                    debtorTextBox.Text = vm.Debtor.Account;
                    debtorNameTextBox.Text = vm.Debtor?.Name;
                    vm.DebtorIsVerified = true;
                    vm.DebtorIsEditable = false;
                }

            }
        }

        /// <summary>
        /// Applies the current selection when the list closes, unless it was already applied while
        /// the list was open.
        /// </summary>
        private void debtorNameTextBox_DropDownClosed(object sender, EventArgs e)
        {
            if (NotDropped)
            {
                getDebtorName();
            }
            NotDropped = true;
        }
    }
}
