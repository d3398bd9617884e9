/*
 * A DataGrid for order lines that marks touch boundary feedback as handled, so panning past the
 * grid's edge is not passed on to the window. AddRow returns its argument unchanged.
 */
using MaterialDesignThemes.Wpf;
using Microsoft.Extensions.Logging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torlatec.ClientTools.DataModel;
using Xpress.Services;
using ErrorLog = XpressErrorLogger.ErrorLog;
using Microsoft.Extensions.DependencyInjection;
using Xpress.Models;

namespace PosExecutable.Controls.Payment
{
    /// <summary>
    /// Interaction logic for OrderLineDataGrid.xaml
    /// </summary>
    public partial class OrderLineDataGrid : DataGrid
    {
        public OrderLineDataGrid()
        {
            InitializeComponent();

        }

       
        public Xpress.Models.XpressOrderLine AddRow(Xpress.Models.XpressOrderLine newObject)
        {
            return newObject;
        }

        private void OrderLineDataGrid_OnManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }
    }
}
