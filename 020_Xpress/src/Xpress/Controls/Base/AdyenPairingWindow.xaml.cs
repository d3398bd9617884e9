/*
 * Pairs the POS with Adyen terminals using the Teya pairing window layout. The constructor looks
 * up the store's terminals for the company's Adyen merchant id. On success it lists the computer's
 * key name as the store and each terminal id as a device, then relabels the Pair button as Close.
 * Lookup errors are logged and shown in a dialog. When the button reads Close, Pair_OnClick saves
 * the chosen terminal id into the computer's settings through the CRUD API and closes the window.
 */
using System.Threading.Tasks;
using AdyenApi;
using PosExecutable.Controls;
using PosExecutable.Controls.Base;
using System.Windows;
using System.Windows.Media;
using Helpers;
using ZenmeTor.Service;
using ZenmeTor.System;
using Torlatec.DataModel;
using Xpress.Models;

namespace Xpress.Controls.Base;

public class AdyenPairingWindow : TeyaPairingWindow
{
    private XpressPOS mySettings;
    private CrudAPI capi;
    
    public AdyenPairingWindow(PosExecutable.Models.MainControlViewModel vm) : base(vm)
    {
        capi = MainLayout.GetApi;

        txtTitle.Text = "Adyen pairing window";
        var comp = vm.ComputerList.getComputerSettings();

        // SaekjaTengdaPosa always returns a new object, so status is read without a null check.
        var adyenApi = SaekjaTengdaPosa();
        if (adyenApi.status.Ok)
        {
            Pair.Content = "Close";
            response.Text = "Pair Successful";
            Height = 400;


            TeyaStore.Items.Add(comp.KeyName);
            // With no terminal ids the device list stays empty, and Pair_OnClick then saves an
            // empty terminal id.
            if (adyenApi?.storeterminals?.uniqueTerminalIds != null)
            foreach (var storeTerminal in adyenApi?.storeterminals?.uniqueTerminalIds)
            {
                TeyaDevice.Items.Add(storeTerminal);
            }
            
        }
        else if(adyenApi.status.IsError)
        {
            Globals.log4j.Log(adyenApi.status.error?.error + ";" + adyenApi.status.error?.error_description);
            var popup = new DialogPrompt(Globals.SetjaLinubilIStrenginn(adyenApi.status.error?.error_description, 50),
                MessageType.Error, MessageButtons.Ok, false);
            if (popup.ShowDialog().Value)
            {
                response.Visibility = Visibility.Visible;
                response.Text = "Pair Failed";
                Pair.Content = "Close";

                Height = 400;
            }
        }
        else
        {
            // A status that is neither Ok nor an error is only logged, and the window stays as it
            // is.
            Globals.log4j.Log(adyenApi?.status?.code + ";" + adyenApi?.status?.description);
        }
    }

    public override async void Pair_OnClick(object sender, RoutedEventArgs e)
    {
        Globals.VM.ComputerList.getComputerSettings();
        // The button text is the mode switch: any text other than "Close" means pairing is still
        // to be done.
        if (Pair.Content as string != "Close")
        {
            Visibility = Visibility.Hidden;

            // A non-null result that is not this class's PairResponse would make the cast throw.
            PairResponse x = (PairResponse)await TeyaPairRequest();
            
             if (x?.uniqueTerminalIds != null)
             {
                 Visibility = Visibility.Visible;
                 response.Visibility = Visibility.Visible;
                 response.Text = "Pair Successful";
                 Pair.Content = "Close";
                 response.Foreground = Brushes.Green;

                 Height = 400;
             }
             else
             {
                 Visibility = Visibility.Visible;
             }
            
        }
        else
        {
            // && binds tighter than ||, so saving goes ahead when the device list is empty, or
            // when both a store and a device are selected. For example, with 3 devices and only a
            // store selected, the prompt is shown.
            if (TeyaDevice.Items.Count == 0 || TeyaStore.SelectedIndex != -1 && TeyaDevice.SelectedIndex != -1)
            {


                var idstore = TeyaDevice.SelectedItem as string;

                mySettings = Globals.VM.ComputerList.getComputerSettings();
                // An empty device list gives a null selection, which is stored as an empty string.
                mySettings.TerminalId = idstore ?? "";
                // The update is awaited before Close so the save finishes while the window is
                // still open.
                await capi.Update(mySettings);

                Close();
            }
            else
            {
                response.Text = "Please select store and device";
                Height = 400;
            }
        }
    }
    
    public override async Task<TeyaPairingWindow.PairResponse> TeyaPairRequest()
    {
        return null;
    }
    
    private AdyenApi.AdyenAPI SaekjaTengdaPosa()
    {
        var adyenApi = new AdyenAPI(Globals.VM.posinfo, "");
        // Clearing status first makes Ok and IsError reflect only this terminal lookup.
        string MerchantAccountId = (string)Globals.Api.CompanyEntity.GetUserField("AdyenMerchantId");
        adyenApi.status.Clear();
        adyenApi.getStoreTerminals(MerchantAccountId);

        return adyenApi;
            

    }

    /// <summary>
    /// Hides the base response type and adds the terminal ids that Pair_OnClick checks.
    /// </summary>
    public new class PairResponse : TeyaPairingWindow.PairResponse
    { 
        public string[] uniqueTerminalIds { get; set; }
    }
}
