/*
 * Pairs this POS with a payment terminal at an address the user types. The window is prefilled
 * from the computer's saved settings. Pair_OnClick checks the three inputs and calls PairRequest,
 * which sends a GET with the terminal id and pairing code and reads a JSON reply. On a reply, the
 * address, auth token and serial number are written into the same settings object and saved
 * through the CRUD API, and a green or red status line reports the outcome.
 */
using System;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows;
using PosExecutable.Models;
using System.Windows.Controls;
using System.Windows.Media;
using Helpers;
using PosExecutable.Controls;
using Torlatec.Common;
using Elvelix.Interfaces;
using Xpress.Models;
using ZenmeTor.DebtorCreditor;
using System.Net.Http.Json;
using ZenmeTor.System;

namespace Elvelix.Controls.Base;

public partial class PairingWindow : Window
{
    private string ip, sn, authCode;
    private XpressPOS mySettings;
    private CrudAPI capi;
    /// <summary>
    /// The JSON reply is read into these two properties, and the serial number and token from it
    /// are what the window saves.
    /// </summary>
    class PairResponse
    {
        public string serialNumber { get; set; }
        public string authToken  { get; set; }
    }
    public PairingWindow(MainControlViewModel vm)
    {
        InitializeComponent();
        IpInput.Focus();
        // This settings object is the one later edited and passed to capi.Update, so pairing
        // writes back into the record it was loaded from.
        mySettings = vm.ComputerList.getComputerSettings();
        IpInput.Text = mySettings.ValitorAddress;
        SerialInput.Text = mySettings.TerminalId;
        capi = MainLayout.GetApi;

        clientHandler.ServerCertificateCustomValidationCallback = (sender, certificate, chain, sslPolicyErrors) =>
        {
            // Always returning true to bypass SSL verification
            return true;
        };
    }

    /// <summary>
    /// Field initializers run before the constructor body, so this handler already exists when the
    /// constructor assigns its callback; every PairRequest builds its client on this same handler.
    /// </summary>
    HttpClientHandler clientHandler = new HttpClientHandler();
    
    
    private void BtnClose_OnClick(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

    private async void Pair_OnClick(object sender, RoutedEventArgs e)
    {
       PairResponse sendResponse = null;
        // A request is sent only when the address, serial and pairing code boxes are all
        // non-empty; otherwise sendResponse stays null and the failure message shows.
        if (IpInput.Text!="" && SerialInput.Text != "" && PairingInput.Text != "")
        {
            sendResponse = await PairRequest();
        }

        // Null here covers empty inputs, a non-success HTTP status, any exception in the request
        // and a JSON body that reads as null.
        if (sendResponse == null)
        {
            response.Visibility = Visibility.Visible;
            response.Text = "Pair Failed";
            response.Foreground = Brushes.Red;
            // The window grows to 400 so the status line has room to show.
            Height = 400;
            return;
        }

        // The settings object is edited before saving, so it holds the new values in memory even
        // when Update does not succeed.
        mySettings.ValitorAddress = IpInput.Text;
        mySettings.ValitorAuth = sendResponse.authToken;
        mySettings.TerminalId = sendResponse.serialNumber;
        // Only ErrorCodes.Succeeded counts as a successful pair; any other code shows "Pair
        // Failed".
        if (await capi.Update(mySettings) == ErrorCodes.Succeeded)
        {
            response.Visibility = Visibility.Visible;
            response.Text = "Pair Successful";
            response.Foreground = Brushes.Green;
            Height = 400;
        }
        else
        {
            response.Visibility = Visibility.Visible;
            response.Text = "Pair Failed";
            response.Foreground = Brushes.Red;
            Height = 400;
        }
    }

    private async Task<PairResponse> PairRequest()
    {
        var url = "https://"+IpInput.Text+"/POSitiveWebLink/1.0.0/rest/pair?";
        HttpClient client = new HttpClient(clientHandler);
        client.BaseAddress = new System.Uri(url);
        try
        {
            var response = await client.GetAsync($"{url}tid={SerialInput.Text}&pairingCode={PairingInput.Text}");
            // Any non-2xx status returns null without reading the body.
            if (!response.IsSuccessStatusCode)
                return null;
            PairResponse requestResponse = await response.Content.ReadFromJsonAsync<PairResponse>();
            return requestResponse;
        }
        catch (Exception e)
        {
            // Any exception, including a connection or JSON error, returns null, so the caller
            // shows the failure message.
            return null;
        }
    }
    
}
