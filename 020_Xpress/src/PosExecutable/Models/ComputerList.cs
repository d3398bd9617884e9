using System;
using System.Collections.Generic;
using System.Linq;
using Xpress.Models;

namespace PosExecutable.Models
{
    /// <summary>
    /// The tills' settings rows (user table XpressPOS), one per computer, keyed by the computer's
    /// name.
    /// </summary>
    public class ComputerList
    {
        private readonly List<XpressPOS> computers;

        public ComputerList(IEnumerable<XpressPOS> computers)
        {
            this.computers = computers?.ToList() ?? new List<XpressPOS>();
        }

        public string ComputerName => Environment.GetEnvironmentVariable("COMPUTERNAME");

        /// <summary>This computer's row, or null when the till has none.</summary>
        public XpressPOS getComputerSettings() => computers.FirstOrDefault(c => c.KeyStr == ComputerName);
    }
}
