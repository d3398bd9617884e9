/*
 * Concrete request types, each passing its own class name as the native request type with the
 * caller's options, so renaming a class changes the request the native library creates.
 */
using System.Collections.Generic;

namespace FennoRio
{
    public class SaleRequest : IRequest
    {
        public SaleRequest(Dictionary<string, string> options) : base(nameof(SaleRequest), options) { }
    }

    public class RefundRequest : IRequest
    {
        public RefundRequest(Dictionary<string, string> options) : base(nameof(RefundRequest), options) { }
    }

    public class InfoRequest : IRequest
    {
        public InfoRequest(Dictionary<string, string> options) : base(nameof(InfoRequest), options) { }
    }

    public class ActivateRequest : IRequest
    {
        public ActivateRequest(Dictionary<string, string> options) : base(nameof(ActivateRequest), options) { }
    }
}
