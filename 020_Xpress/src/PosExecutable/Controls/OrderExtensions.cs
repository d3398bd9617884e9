/*
 * Lets callers set one of five order dimensions from a dimension number given as text. XpressOrder
 * implements the dimension interface by forwarding each member to the order's inherited Dimension
 * properties.
 */
using System;
using System.Collections.Generic;
using Torlatec.ClientTools.DataModel;
using Extensions = Torlatec.ClientTools;

namespace PosExecutable.Controls
{
    public interface HasDimensions
    {
        string Dimension1 { get; set; }
        string Dimension2 { get; set; }
        string Dimension3 { get; set; }
        string Dimension4 { get; set; }
        string Dimension5 { get; set; }
    }
    public static class OrderExtensions
    {
        public static void SetOrderDimension(this HasDimensions order, string dim, string value)
        {
            // Non-numeric input such as "x" returns here and leaves the order unchanged.
            if (!int.TryParse(dim, out int dimNumber)) return;

            // The map is rebuilt on each call because every lambda captures this order.
            var dimAssignments = new Dictionary<int, Action<string>>
            {
                [1] = v => order.Dimension1 = v,
                [2] = v => order.Dimension2 = v,
                [3] = v => order.Dimension3 = v,
                [4] = v => order.Dimension4 = v,
                [5] = v => order.Dimension5 = v
            };

            // A number outside 1 to 5, such as "7", finds no entry and is ignored.
            if (dimAssignments.TryGetValue(dimNumber, out var assign))
            {
                assign(value);
            }
        }
    }
    public class XpressOrder : DebtorOrderClient, HasDimensions {

        /// <summary>
        /// Each getter and setter goes straight to the inherited base property.
        /// </summary>
        string HasDimensions.Dimension1 { get => base.Dimension1; set => base.Dimension1 = value; }
        string HasDimensions.Dimension2 { get => base.Dimension2; set => base.Dimension2 = value; }
        string HasDimensions.Dimension3 { get => base.Dimension3; set => base.Dimension3 = value; }
        string HasDimensions.Dimension4 { get => base.Dimension4; set => base.Dimension4 = value; }
        string HasDimensions.Dimension5 { get => base.Dimension5; set => base.Dimension5 = value; }
    }

}
