/*
 * Sends project budget commands to the server and prices project journal, time sheet and budget
 * lines from employee rate tables. Each BudgetAPI method opens a call tagged by a fixed GUID,
 * writes its parameters in order onto the stream, and returns CallErrorCode's result.
 * FindPricesEmpl loads the project, payroll category, employee and project group caches in the
 * background when it is built. Every pricing method first awaits that LoadingTask, then gets the
 * employee's rate rows through LoadEmpRates and picks one row with PriceMatrix. The employee and
 * employeeRates fields are shared between calls, and the single-line journal and budget methods
 * replace the employee with the one on the line.
 */
using ZenmeTor.Service;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Torlatec.Common;
using Torlatec.ClientTools.DataModel;
using Torlatec.DataModel;
using ZenmeTor.System;
using Torlatec.Common.Utility;

namespace ZenmeTor.Project
{
    public class BudgetAPI : BaseAPI
    {
        public override byte Version { get { return 2; } }
        public BudgetAPI(Session session, Torlatec.DataModel.Company CompanyEntity) : base(session, CompanyEntity) { }


        public BudgetAPI(BaseAPI api) : base(api) { }

        /// <summary>
        /// Forwards to the full overload with workspaceNew set to null.
        /// </summary>
        public Task<ErrorCodes> CreateBudget(DateTime fromDate, DateTime toDate, String EmplNumber, String payrollNumber, String prCategoryNumber,
                                    String budgetGroup, byte budgetMethod, String budgetName, String workspace, bool deleteBudget, bool inclProjectTask, IEnumerable<Torlatec.DataModel.Project> projects)
        {
            return CreateBudget(fromDate, toDate, EmplNumber, payrollNumber, prCategoryNumber,
                                    budgetGroup, budgetMethod, budgetName, workspace, null, deleteBudget, inclProjectTask, projects);
        }
        public Task<ErrorCodes> CreateBudget(DateTime fromDate, DateTime toDate, String EmplNumber, String payrollNumber, String prCategoryNumber,
                                    String budgetGroup, byte budgetMethod, String budgetName, String workspace, string workspaceNew, bool deleteBudget, bool inclProjectTask, IEnumerable<Torlatec.DataModel.Project> projects)
        {
            // The parameters are written positionally with no field names, so the order and types
            // of these writes form the layout of the message; projects goes last as an entity
            // list.
            var strmreuse = InitCall(new Guid("4d6bfb85-f61b-4d75-85a4-2693dfdf06e7"));
            // param
            Torlatec.DataModel.Streaming.writeSmallDate(fromDate, strmreuse);
            Torlatec.DataModel.Streaming.writeSmallDate(toDate, strmreuse);
            Torlatec.DataModel.Streaming.writeString(EmplNumber, strmreuse);
            Torlatec.DataModel.Streaming.writeString(payrollNumber, strmreuse);
            Torlatec.DataModel.Streaming.writeString(prCategoryNumber, strmreuse);
            Torlatec.DataModel.Streaming.writeString(budgetGroup, strmreuse);
            strmreuse.write(budgetMethod);
            Torlatec.DataModel.Streaming.writeString(budgetName, strmreuse);
            Torlatec.DataModel.Streaming.writeString(workspace, strmreuse);
            Torlatec.DataModel.Streaming.writeString(workspaceNew, strmreuse);
            strmreuse.write(deleteBudget);
            strmreuse.write(inclProjectTask);
            strmreuse.ToStream(projects);
            return CallErrorCode(strmreuse);
        }

        /// <summary>
        /// Forwards to the full overload with tasks set to null.
        /// </summary>
        public Task<ErrorCodes> CreateBudgetTask(String EmplNumber, string payrollNumber, String budgetGroup, String workspace, bool deleteBudget,
                            byte budgetTaskPrincip, double taskHours, IEnumerable<Torlatec.DataModel.Project> projects)
        {
            return CreateBudgetTask(EmplNumber, payrollNumber, budgetGroup, workspace, deleteBudget,
                     budgetTaskPrincip, taskHours, projects, null);
        }

        public Task<ErrorCodes> CreateBudgetTask(String EmplNumber, string payrollNumber, String budgetGroup, String workspace, bool deleteBudget,
                                    byte budgetTaskPrincip, double taskHours, IEnumerable<Torlatec.DataModel.Project> projects, IEnumerable<ProjectTask> tasks)
        {
            var strmreuse = InitCall(new Guid("f791de7c-e408-4dcc-8245-3b59ac08b6b1"));
            Torlatec.DataModel.Streaming.writeString(EmplNumber, strmreuse);
            Torlatec.DataModel.Streaming.writeString(payrollNumber, strmreuse);
            Torlatec.DataModel.Streaming.writeString(budgetGroup, strmreuse);
            Torlatec.DataModel.Streaming.writeString(workspace, strmreuse);
            strmreuse.write(deleteBudget);
            strmreuse.write(budgetTaskPrincip);
            strmreuse.write(taskHours);
            strmreuse.ToStream(projects);
            strmreuse.ToStream(tasks);
            return CallErrorCode(strmreuse);
        }

        /// <summary>
        /// Shares its GUID with the list overload. This one writes the budget group string followed
        /// by two zero bytes, while the other starts with a single zero byte and then sends the
        /// budget entities.
        /// </summary>
        public Task<ErrorCodes> CreateAnchorBudget(String budgetGroup)
        {
            var strm = InitCall(new Guid("b10e64ac-ee27-4b83-919d-5be4c5e67004"));
            strm.write(budgetGroup);
            strm.writeByte(0);
            strm.writeByte(0);
            return CallErrorCode(strm);
        }

        public Task<ErrorCodes> CreateAnchorBudget(IEnumerable<ProjectBudgetClient> budgets)
        {
            var strmreuse = InitCall(new Guid("b10e64ac-ee27-4b83-919d-5be4c5e67004"));
            strmreuse.writeByte(0);
            strmreuse.ToStream(budgets);
            return CallErrorCode(strmreuse);
        }

        public Task<ErrorCodes> UpdatePrices(DateTime fromDate, DateTime toDate, String EmplNumber, String payrollNumber, String prCategoryNumber,
                                    String budgetGroup, String workspace, bool inclProjectTask, IEnumerable<Torlatec.DataModel.Project> projects)
        {
            var strmreuse = InitCall(new Guid("3c3b0a07-2b05-4298-a205-d88ff048f57f"));
            // param
            Torlatec.DataModel.Streaming.writeSmallDate(fromDate, strmreuse);
            Torlatec.DataModel.Streaming.writeSmallDate(toDate, strmreuse);
            Torlatec.DataModel.Streaming.writeString(EmplNumber, strmreuse);
            Torlatec.DataModel.Streaming.writeString(payrollNumber, strmreuse);
            Torlatec.DataModel.Streaming.writeString(prCategoryNumber, strmreuse);
            Torlatec.DataModel.Streaming.writeString(budgetGroup, strmreuse);
            Torlatec.DataModel.Streaming.writeString(workspace, strmreuse);
            strmreuse.write(inclProjectTask);
            strmreuse.ToStream(projects);
            return CallErrorCode(strmreuse);
        }

        /// <summary>
        /// Both CreateTaskFromTask overloads use the same GUID and open with a selector byte: 1
        /// here, where task entities follow, and 2 in the overload that sends a project template
        /// and projects. addYear is cast to byte, which keeps only its low eight bits, so 1 stays
        /// 1, -1 becomes 255 and 300 becomes 44.
        /// </summary>
        public Task<ErrorCodes> CreateTaskFromTask(string fromWorkspace, string toWorkspace, string toProject, byte budgetTaskDatePrincip, DateTime newDate, int addYear, IEnumerable<ProjectTask> projectTasks)
        {
            var strm = InitCall(new Guid("8097b19d-9b01-4919-8817-020d63151f40"));
            strm.writeByte(1);
            strm.write(fromWorkspace);
            strm.write(toWorkspace);
            strm.write(toProject);
            strm.write(budgetTaskDatePrincip);
            Torlatec.DataModel.Streaming.writeSmallDate(newDate, strm);
            strm.write((byte)addYear);
            strm.ToStream(projectTasks);
            return CallErrorCode(strm);
        }

        public Task<ErrorCodes> CreateTaskFromTask(string fromWorkspace, string toWorkspace, string projectTemplate, int addYear, IEnumerable<Torlatec.DataModel.Project> projects)
        {
            var strm = InitCall(new Guid("8097b19d-9b01-4919-8817-020d63151f40"));
            strm.writeByte(2);
            Torlatec.DataModel.Streaming.writeString(fromWorkspace, strm);
            Torlatec.DataModel.Streaming.writeString(toWorkspace, strm);
            Torlatec.DataModel.Streaming.writeString(projectTemplate, strm);
            strm.write((byte)addYear);
            strm.ToStream(projects);
            return CallErrorCode(strm);
        }
    }

    /// <summary>
    /// Works out sales and cost prices from the employee card, the payroll category, the employee's
    /// rate rows and the project's sales price. A value of zero always means "no value", so a zero
    /// never overrides anything and is never written to a line.
    /// </summary>
    public class FindPricesEmpl
    {
        /// <summary>
        /// Key of the payroll category used as a fallback when the employee's rate row for the
        /// line's own category is generic or missing.
        /// </summary>
        private const string DEFAULTPAYROLL = "Default";
        Employee employee;
        EmpPayrollCategoryEmployee []employeeRates;

        readonly QueryAPI api;

        SQLCache projectCache;
        SQLCache payrollCategoryCache;
        SQLCache employeeCache;
        SQLCache projectGrpCache;

        EmpPayrollCategory defaultPayrollCategory;

        /// <summary>
        /// Holds the last load that was started. Every public method awaits it while it is still
        /// running, so the caches and rates are ready before use. LoadBaseData sets it back to null
        /// when it finishes.
        /// </summary>
        Task LoadingTask;

        public FindPricesEmpl(Employee employee, QueryAPI api)
        {
            this.employee = employee;
            this.api = api;
            LoadingTask = LoadBaseData(api);
        }

        public FindPricesEmpl(QueryAPI api)
        {
            this.api = api;
            LoadingTask = LoadBaseData(api);
        }

        public FindPricesEmpl(QueryAPI api, bool clearCache)
        {
            this.api = api;
            LoadingTask = LoadBaseData(api, clearCache);
        }

        /// <summary>
        /// Switches the employee whose rates the time sheet overloads use. Clearing EmpPrices makes
        /// LoadEmpRates fetch the rates again instead of reusing those stored on the employee, and
        /// the base data reload also resets employeeRates.
        /// </summary>
        public Task EmployeeChanged(Employee employee, bool updateCache = false)
        {
            this.employee = employee;
            if (updateCache)
                this.employee.EmpPrices = null;

            return LoadingTask = LoadBaseData(api);
        }

        /// <summary>
        /// Same as EmployeeChanged with updateCache true.
        /// </summary>
        public Task UpdateCache(Employee employee)
        {
            this.employee = employee;
            this.employee.EmpPrices = null;

            return LoadingTask = LoadBaseData(api);
        }

        /// <summary>
        /// Drops the stored price list on every cached employee, so the next LoadEmpRates for each
        /// one fetches its rates again.
        /// </summary>
        void ClearCache()
        {
            foreach (var rec in employeeCache.GetRecords)
            {
                var emp = rec as Employee;
                if (emp is not null && emp.EmpPrices is not null)
                    emp.EmpPrices = null;
            }
        }

        /// <summary>
        /// Takes each cache from the company when it is already there and loads it otherwise.
        /// employeeRates is reset first so the rates are read again against the refreshed data.
        /// </summary>
        async Task LoadBaseData(QueryAPI api, bool clearCache = false)
        {
            var Comp = api.CompanyEntity;

            employeeRates = null; // will be set in Getemployeeprice
            payrollCategoryCache = Comp.GetCache(typeof(Torlatec.DataModel.EmpPayrollCategory)) ?? await api.LoadCache(typeof(Torlatec.DataModel.EmpPayrollCategory)).ConfigureAwait(false);
            projectCache = Comp.GetCache(typeof(Torlatec.DataModel.Project)) ?? await api.LoadCache(typeof(Torlatec.DataModel.Project)).ConfigureAwait(false);
            employeeCache = Comp.GetCache(typeof(Torlatec.DataModel.Employee)) ?? await api.LoadCache(typeof(Torlatec.DataModel.Employee)).ConfigureAwait(false);
            projectGrpCache = Comp.GetCache(typeof(Torlatec.DataModel.ProjectGroup)) ?? await api.LoadCache(typeof(Torlatec.DataModel.ProjectGroup)).ConfigureAwait(false);

            // This is null when no category has the "Default" key, and that turns off the fallback
            // search in every pricing method.
            defaultPayrollCategory = (EmpPayrollCategory)payrollCategoryCache.Get(DEFAULTPAYROLL);

            if (clearCache)
                ClearCache();

            // If every cache was already present, the method finishes without yielding. In that
            // case this line runs before the caller stores the returned, already completed task.
            // Otherwise it runs after the caller stored the task and sets it back to null. Either
            // way a waiting caller finds nothing pending.
            LoadingTask = null;
        }

        /// <summary>
        /// Fills employeeRates once per employee, and returns at once when there is no employee or
        /// the rates are already set. Prices already on the employee are reused. Otherwise
        /// LoadPrices runs, and its task is stored in LoadingTask so that other pricing calls wait
        /// for it.
        /// </summary>
        public async Task LoadEmpRates()
        {
            if (employee == null || employeeRates != null)
                return;

            var prevtask = LoadingTask;
            if (prevtask is not null && !prevtask.IsCompleted)
                await prevtask;

            if (employee.EmpPrices == null)
            {
                var task = employee.LoadPrices(api);
                LoadingTask = task;
                var res = await task;
                employeeRates = (Torlatec.ClientTools.DataModel.EmpPayrollCategoryEmployeeClient[])res;
            }
            else
                employeeRates = (Torlatec.ClientTools.DataModel.EmpPayrollCategoryEmployeeClient[])employee.EmpPrices;
        }

        /// <summary>
        /// Prices a project journal line, unless the line already has an item. Each source
        /// overwrites the price only when its own value is non-zero, in this order: employee card,
        /// payroll category, matching rate row, then the project's sales price for the sales side.
        /// Example: employee sales 500, category 0, rate row 650 and project 0 give 650; a project
        /// price of 700 would give 700 instead.
        /// </summary>
        public async Task GetEmployeePrice(ProjectJournalLineClient jourLine)
        {
            var prevtask = LoadingTask;
            if (prevtask is not null && !prevtask.IsCompleted)
                await prevtask;

            if (jourLine._Item != null)
                return;

            double SalesPrice = 0;
            double CostPrice = 0;

            // Resets the shared employee and rates to the line's employee, so LoadEmpRates loads
            // that employee's rows.
            employeeRates = null; // will be set in Getemployeeprice
            employee = (Employee)employeeCache.Get(jourLine._Employee);
            if (employee != null)
            {
                SalesPrice = employee._SalesPrice;
                CostPrice = employee._CostPrice;
            }

            var payrollCat = (EmpPayrollCategory)payrollCategoryCache.Get(jourLine._PayrollCategory);
            if (payrollCat != null)
            {
                if (payrollCat._SalesPrice != 0)
                    SalesPrice = payrollCat._SalesPrice;
                if (payrollCat._Rate != 0)
                    CostPrice = payrollCat._Rate;
            }

            // The project is looked up before the rate rows because PriceMatrix matches on its
            // number and DCAccount. A null project leaves both of those null.
            var proj = (Torlatec.DataModel.Project)projectCache.Get(jourLine._Project);

            if (employee != null)
            {
                await LoadEmpRates();
                if (employeeRates != null && payrollCat != null)
                {
                    bool mileageRate = payrollCat._InternalType == InternalType.Mileage;

                    // A generic row, with no project and no DCAccount, gives way to a project- or
                    // account-specific row from the default category, but only if one is found. If
                    // no row is found at all, the default category is searched normally. Mileage
                    // categories never fall back.
                    EmpPayrollCategoryEmployee line = PriceMatrix(employeeRates, jourLine._Date, proj, jourLine._PayrollCategory, false);

                    if (defaultPayrollCategory != null)
                    {
                        if (line != null && line._Project == null && line._DCAccount == null && !mileageRate)
                            line = PriceMatrix(employeeRates, jourLine._Date, proj, defaultPayrollCategory.KeyStr, true) ?? line;
                        else if (line == null && !mileageRate)
                            line = PriceMatrix(employeeRates, jourLine._Date, proj, defaultPayrollCategory.KeyStr, false);
                    }

                    if (line != null)
                    {
                        if (line._SalesPrice != 0)
                            SalesPrice = line._SalesPrice;
                        if (line._CostPrice != 0)
                            CostPrice = line._CostPrice;
                        // Non-null dimensions and the item on the chosen rate row are copied onto
                        // the journal line too.
                        if (line._Dim1 != null)
                            jourLine.Dimension1 = line._Dim1;
                        if (line._Dim2 != null)
                            jourLine.Dimension2 = line._Dim2;
                        if (line._Dim3 != null)
                            jourLine.Dimension3 = line._Dim3;
                        if (line._Dim4 != null)
                            jourLine.Dimension4 = line._Dim4;
                        if (line._Dim5 != null)
                            jourLine.Dimension5 = line._Dim5;
                        if (line._Item != null)
                            jourLine._Item = line._Item;
                    }
                }
            }

            // The project's sales price is applied last, so it overrides every other sales source.
            // The cost price is never taken from the project.
            if (proj != null)
                if (proj._SalesPrice != 0)
                    SalesPrice = proj._SalesPrice;

            if (SalesPrice != 0)
                jourLine.SalesPrice = SalesPrice;
            if (CostPrice != 0)
                jourLine.CostPrice = CostPrice;
        }

        /// <summary>
        /// Time sheet lines are priced with the employee already set on this instance. When there
        /// is no employee, or no rates, the lines are left unchanged.
        /// </summary>
        public async Task GetEmployeePrice(IEnumerable<TMJournalLineClient> tmLines)
        {
            var prevtask = LoadingTask;
            if (prevtask is not null && !prevtask.IsCompleted)
                await prevtask;

            if (employee == null)
                return;

            await LoadEmpRates();

            if (employeeRates != null)
            {
                foreach (var line in tmLines)
                    TMJournalPrice(line);
            }
        }

        public async Task GetEmployeePrice(TMJournalLineClient tmLine)
        {
            var prevtask = LoadingTask;
            if (prevtask is not null && !prevtask.IsCompleted)
                await prevtask;

            if (employee == null)
                return;

            await LoadEmpRates();

            if (employeeRates != null)
                TMJournalPrice(tmLine);
        }

        /// <summary>
        /// Prices each of the seven days that has hours, because the rate row is chosen by that
        /// day's own date. Here the rate row comes first. Its zero values are filled from the
        /// payroll category, then from the employee card unless the category is mileage. A non-zero
        /// project sales price still wins. Example: row sales 0 and cost 300, category sales 800,
        /// employee sales 600 give sales 800 and cost 300.
        /// </summary>
        private void TMJournalPrice(TMJournalLineClient line)
        {
            var proj = (Torlatec.DataModel.Project)projectCache.Get(line._Project);
            var payrollCat = (EmpPayrollCategory)payrollCategoryCache.Get(line._PayrollCategory);
            bool mileageRate = (payrollCat != null ? payrollCat._InternalType == InternalType.Mileage : false);

            for (int day = 1; day <= 7; day++)
            {
                if (line.GetHoursDayN(day) != 0)
                {
                    double SalesPrice = 0;
                    double CostPrice = 0;

                    // dayIdx moves the search date to this day of the line's week.
                    var pcEmp = PriceMatrix(employeeRates, line._Date, proj, line._PayrollCategory, false, day);

                    if (defaultPayrollCategory != null)
                    {
                        if (pcEmp != null && pcEmp._Project == null && pcEmp._DCAccount == null && !mileageRate)
                            pcEmp = PriceMatrix(employeeRates, line._Date, proj, defaultPayrollCategory.KeyStr, true, day) ?? pcEmp;
                        else if (pcEmp == null && !mileageRate)
                            pcEmp = PriceMatrix(employeeRates, line._Date, proj, defaultPayrollCategory.KeyStr, false, day);
                    }

                    if (pcEmp != null)
                    {
                        SalesPrice = pcEmp._SalesPrice;
                        CostPrice = pcEmp._CostPrice;
                    }

                    if (payrollCat != null)
                    {
                        SalesPrice = SalesPrice != 0 ? SalesPrice : payrollCat._SalesPrice;
                        CostPrice = CostPrice != 0 ? CostPrice : payrollCat._Rate;
                    }

                    if (!mileageRate)
                    {
                        SalesPrice = SalesPrice != 0 ? SalesPrice : employee._SalesPrice;
                        CostPrice = CostPrice != 0 ? CostPrice : employee._CostPrice;
                    }

                    if (proj != null)
                        if (proj._SalesPrice != 0)
                            SalesPrice = proj._SalesPrice;

                    SetPricesDayN(line, day, SalesPrice, CostPrice);
                }
            }
        }

        /// <summary>
        /// Prices a budget line in the same order as the journal overload. It does not skip lines
        /// that have an item, and it does not copy dimensions or an item.
        /// </summary>
        public async Task GetEmployeePrice(ProjectBudgetLineClient budgetLine)
        {
            var prevtask = LoadingTask;
            if (prevtask is not null && !prevtask.IsCompleted)
                await prevtask;

            double SalesPrice = 0;
            double CostPrice = 0;

            employeeRates = null; // will be set in Getemployeeprice
            employee = (Employee)employeeCache.Get(budgetLine._Employee);
            if (employee != null)
            {
                SalesPrice = employee._SalesPrice;
                CostPrice = employee._CostPrice;
            }

            var payrollCat = (EmpPayrollCategory)payrollCategoryCache.Get(budgetLine._PayrollCategory);
            if (payrollCat != null)
            {
                if (payrollCat._SalesPrice != 0d)
                    SalesPrice = payrollCat._SalesPrice;
                if (payrollCat._Rate != 0d)
                    CostPrice = payrollCat._Rate;
            }

            var proj = (Torlatec.DataModel.Project)projectCache.Get(budgetLine._Project);

            if (employee != null)
            {
                await LoadEmpRates();
                if (employeeRates != null && payrollCat != null)
                {
                    bool mileageRate = payrollCat._InternalType == InternalType.Mileage;

                    EmpPayrollCategoryEmployee line = PriceMatrix(employeeRates, budgetLine._Date, proj, budgetLine._PayrollCategory, false);

                    if (defaultPayrollCategory != null)
                    {
                        if (line != null && line._Project == null && line._DCAccount == null && !mileageRate)
                            line = PriceMatrix(employeeRates, budgetLine._Date, proj, defaultPayrollCategory.KeyStr, true) ?? line;
                        else if (line == null && !mileageRate)
                            line = PriceMatrix(employeeRates, budgetLine._Date, proj, defaultPayrollCategory.KeyStr, false);
                    }

                    if (line != null)
                    {
                        if (line._SalesPrice != 0)
                            SalesPrice = line._SalesPrice;
                        if (line._CostPrice != 0)
                            CostPrice = line._CostPrice;
                    }
                }
            }

            if (proj != null)
                if (proj._SalesPrice != 0)
                    SalesPrice = proj._SalesPrice;

            if (SalesPrice != 0)
                budgetLine.SalesPrice = SalesPrice;
            if (CostPrice != 0)
                budgetLine.CostPrice = CostPrice;
        }

        /// <summary>
        /// A line that is not invoiceable gets a sales price of 0 for the day, while the cost price
        /// is kept. A day outside 1 to 7 writes nothing.
        /// </summary>
        void SetPricesDayN(TMJournalLineClient line, int day, double salesPrice, double costPrice)
        {
            salesPrice = (line._Invoiceable ? salesPrice : 0d);

            switch (day)
            {
                case 1: line.SalesPriceDay1 = salesPrice; line.CostPriceDay1 = costPrice; break;
                case 2: line.SalesPriceDay2 = salesPrice; line.CostPriceDay2 = costPrice; break;
                case 3: line.SalesPriceDay3 = salesPrice; line.CostPriceDay3 = costPrice; break;
                case 4: line.SalesPriceDay4 = salesPrice; line.CostPriceDay4 = costPrice; break;
                case 5: line.SalesPriceDay5 = salesPrice; line.CostPriceDay5 = costPrice; break;
                case 6: line.SalesPriceDay6 = salesPrice; line.CostPriceDay6 = costPrice; break;
                case 7: line.SalesPriceDay7 = salesPrice; line.CostPriceDay7 = costPrice; break;
            }
        }

        /// <summary>
        /// Chooses the rate row for one category, valid on date plus dayIdx - 1 days; with dayIdx 3
        /// on a line dated Monday, Wednesday is checked. A row for exactly the project's number is
        /// returned at once. With no project, the first valid row without a project matches this
        /// way. Among other rows without a project, one whose DCAccount equals the project's is
        /// preferred, and one with no DCAccount is the fallback. continueSearch turns that fallback
        /// off.
        /// </summary>
        EmpPayrollCategoryEmployee PriceMatrix(EmpPayrollCategoryEmployee[] empRates, DateTime date, Torlatec.DataModel.Project project,
                                        string payrollCat, bool continueSearch = false, int dayIdx = 1)
        {
            if (payrollCat == null)
                return null;

            string prNumber = project != null ? project._Number : null;
            string debtAccount = project != null ? project._DCAccount : null;

            EmpPayrollCategoryEmployee retline = null;

            var dt = date.AddDays(dayIdx - 1);

            // This is find the matching conditions for payroll etc
            foreach (var line in empRates)
            {
                // Rows that are outside their validity period on this day, or that belong to
                // another category, never take part.
                if (!ValidDate(line, dt) || line._PayrollCategory != payrollCat)
                    continue;

                if (line._Project == prNumber)
                    return line;

                // Rows for a different project are skipped.
                if (line._Project != null)
                    continue;

                // we do not have project on employee,
                if (line._DCAccount == debtAccount && (debtAccount != null || !continueSearch))
                {
                    // An account match replaces a fallback row that has no DCAccount, but an
                    // earlier account match is kept. When the project has no DCAccount, rows
                    // without one land here, and each later row replaces the one before.
                    if (retline == null || retline._DCAccount == null)
                        retline = line;
                }
                else if (line._DCAccount == null)
                {
                    if (retline == null && !continueSearch)
                        retline = line;
                }

                // if dcaccount, then only prefer if account is same as on project
            }

            return retline;
        }

        /// <summary>
        /// DateTime.MinValue marks an open bound. Both bounds are inclusive, so a row whose ValidTo
        /// equals the date still applies.
        /// </summary>
        static bool ValidDate(EmpPayrollCategoryEmployee s, DateTime date)
        {
            if ((s._ValidFrom != DateTime.MinValue && date < s._ValidFrom) ||
                (s._ValidTo != DateTime.MinValue && date > s._ValidTo))
                return false;
            return true;
        }
    }
}
