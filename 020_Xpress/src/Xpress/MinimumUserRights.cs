using System.Linq;
using System.Windows;
using PosExecutable.Controls.Base;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common.User;
using ZenmeTor.System;

namespace Xpress
{
    /// <summary>
    /// The rights a user needs in a company to sell on the till: to make invoices, create
    /// customers and post to the daily journal.
    /// </summary>
    public class MinimumUserRights
    {
        private static readonly CompanyTasks[] Needed = { CompanyTasks.Sales, CompanyTasks.Debtor, CompanyTasks.LedgerDailyJournal };

        private readonly CompanyClient company;

        public MinimumUserRights(CrudAPI api, CompanyClient company)
        {
            this.company = company;
        }

        public bool HasRights(CompanyTasks task) =>
            company != null && AccessLevel.Get(company.Rights, task) >= CompanyPermissions.Modify;

        /// <summary>
        /// When any needed right is missing the message is shown and the program shuts down.
        /// </summary>
        public bool RunAll(string message)
        {
            if (Needed.All(HasRights))
                return true;
            new DialogPrompt(message, MessageType.Error, MessageButtons.Ok).ShowDialog();
            Application.Current.Shutdown();
            return false;
        }
    }
}
