using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PosExecutable.Controls;
using PosExecutable.Models;
using TeyaApi;

namespace Xpress.Controls.Base
{
    /// <summary>
    /// Pairs the till with a Teya terminal: with the till's Teya tokens it lists the merchant's
    /// stores, then a store's terminals; the chosen store and terminal are saved on the till's
    /// settings, where TeyaPOSLinkAPI reads them (StoreNo, ValitorAuth).
    /// </summary>
    public partial class TeyaPairingWindow : Window
    {
        protected readonly MainControlViewModel vm;
        private TeyaPOSLinkAPI teyaApi;
        private TeyaPOSLinkAPI.TeyaStore[] stores;

        public TeyaPairingWindow(MainControlViewModel vm)
        {
            InitializeComponent();
            this.vm = vm;
        }

        public class PairResponse
        {
            public TeyaPOSLinkAPI.TeyaStore[] stores { get; set; }
        }

        public virtual async void Pair_OnClick(object sender, RoutedEventArgs e)
        {
            if (Pair.Content as string != "Close")
            {
                var x = await TeyaPairRequest();
                response.Visibility = Visibility.Visible;
                if (x?.stores == null)
                {
                    response.Text = "Pair Failed";
                    response.Foreground = Brushes.Red;
                    return;
                }
                stores = x.stores;
                foreach (var store in stores)
                    TeyaStore.Items.Add(store.name);
                response.Text = "Pair Successful";
                response.Foreground = Brushes.Green;
                Pair.Content = "Close";
            }
            else if (TeyaStore.SelectedIndex != -1 && TeyaDevice.SelectedIndex != -1)
            {
                var settings = vm.ComputerList.getComputerSettings();
                if (long.TryParse(stores[TeyaStore.SelectedIndex].id, out var storeNo))
                    settings.StoreNo = storeNo;
                settings.ValitorAuth = TeyaDevice.SelectedItem as string;
                await MainLayout.GetApi.Update(settings);
                Close();
            }
            else
            {
                response.Text = "Please select store and device";
            }
        }

        /// <summary>The merchant's stores as Teya lists them for the till's tokens; null when Teya refused.</summary>
        public virtual async Task<PairResponse> TeyaPairRequest()
        {
            teyaApi = new TeyaPOSLinkAPI(vm.posinfo);
            teyaApi.getStores();
            await Until(() => teyaApi.stores != null || teyaApi.status.IsError);
            return teyaApi.stores?.stores == null ? null : new PairResponse { stores = teyaApi.stores.stores };
        }

        private async void TeyaStore_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (teyaApi == null || TeyaStore.SelectedIndex == -1) return;
            TeyaDevice.Items.Clear();
            teyaApi.storeterminals = null;
            teyaApi.getStoreTerminals(stores[TeyaStore.SelectedIndex].id);
            await Until(() => teyaApi.storeterminals != null || teyaApi.status.IsError);
            foreach (var terminal in teyaApi.storeterminals?.terminals ?? Array.Empty<TeyaPOSLinkAPI.TeyaTerminal>())
                TeyaDevice.Items.Add(terminal.terminal_id);
        }

        /// <summary>TeyaPOSLinkAPI's list calls fill their fields without being awaitable; this waits up to 30 s for them.</summary>
        private static async Task Until(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
                await Task.Delay(100);
        }

        private void BtnClose_OnClick(object sender, RoutedEventArgs e) => Close();
    }
}
