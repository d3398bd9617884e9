/*
 * Declares shared interfaces and numeric code enums in three namespaces, with no executable logic
 * of their own. TorlatecStreamableEntity pairs a load method and a save method with a version
 * number and a class id. TorlatecBaseEntity adds a company id and a base type, and
 * TorlatecChildEntity adds a link to a master entity. ITableFieldData exposes user-defined fields
 * by name or by index. Enum numbers matter wherever values are compared or converted, so many
 * members pin their values explicitly, and several enums end with alias members that share a value
 * with an earlier member. An alias compares equal to its target, so only one of the pair can be a
 * case label in a switch, and Enum.ToString may return either name.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.Common.User;
using System.Runtime.CompilerServices;

namespace Torlatec.Common
{
    /// <summary>
    /// Extends IRowId with a settable string key, a company id, a class id, an update stamp, flags
    /// for attached notes and documents, and a free Attachment slot. KeyName and PropertyOfKeyStr
    /// are read-only, so each implementation decides how they are derived from its own data.
    /// </summary>
    public interface IdKey : IRowId
    {
        string KeyStr { get; set; }
        string KeyName { get; }
        int CompanyId { get; }
        /// <summary>
        /// ClassId is a method here, unlike CompanyId. It has the same signature as
        /// TorlatecStreamableEntity.ClassId, so a class implementing both interfaces satisfies both
        /// with one public method.
        /// </summary>
        int ClassId();
        string PropertyOfKeyStr { get; }
        DateTime UpdatedAt { get; set; }
        bool HasNotes { get; set; }
        bool HasDocs { get; set; }
        /// <summary>
        /// Typed as Object, so a reader must cast the value back to whatever type was stored in it.
        /// </summary>
        Object Attachment { get; set; }
    }

    /// <summary>
    /// Default is 0, which is the value of an enum field nobody has set, so an unassigned language
    /// reads as Default. Every other member is numbered explicitly, so reordering lines does not
    /// change any number.
    /// </summary>
    public enum Language
    {
        Default = 0,
        en = 1,
        da = 2,
        sv = 3,
        nb = 4,
        fi = 5,
        de = 6,
        es = 7,
        pt = 8,
        fr = 9,
        ru = 10,
        nl = 11,
        tr = 12,
        it = 13,
        /// <summary>
        /// A lowercase is would clash with the C# is keyword, so this member is spelled Is.
        /// </summary>
        Is = 14,
        pl = 15,
        cs = 16,
        lv = 17,
        et = 18,
        lt = 19,
        hu = 20,
        th = 21,
        de_at = 22,
        de_ch = 23,
        en_us = 24,
        en_sg = 25,
        ro = 26,
        ar = 27,
        /// <summary>
        /// en_US is an alias of en_us, so both names give 24 and compare equal. The other regional
        /// English codes take the new numbers 28 to 30, after ar at 27.
        /// </summary>
        en_US = en_us, en_GB = 28, en_AU = 29, en_CA = 30,

    }


    /// <summary>
    /// Takes no arguments and returns nothing, so a handler gets no details about the error from
    /// the call itself.
    /// </summary>
    public delegate void OnMellezaStreamingError();

    /// <summary>
    /// Members without explicit values count up from zero: And 0, Or 1, OrderBy 2, Take 3, Skip 4,
    /// Distinct 5, WhereClause 6, GroupBy 7, Parameter 8. Inserting a member before Parameter would
    /// shift every value after it.
    /// </summary>
    public enum SelectType
    {
        And,
        Or,
        OrderBy,
        Take,
        Skip,
        Distinct,
        WhereClause,
        GroupBy,
        Parameter,
        /// <summary>
        /// A new member without a value placed after these aliases would get WhereClause + 1, which
        /// is 7, and so would equal GroupBy. New members belong before the alias line.
        /// </summary>
        Where = And, WhereString = WhereClause, // names of the property filter and of the where string
    }
    /// <summary>
    /// A single settable Count, for any type whose element count is read and written through this
    /// interface.
    /// </summary>
    public interface SetSize
    {
        int Count { get; set; }
    }

    /// <summary>
    /// Explicit values 0 to 3, so Starter is what an unset field holds.
    /// </summary>
    public enum SubscriptionPackage
    {
        Starter = 0,
        Business = 1,
        Enterprise = 2,
        Univisor = 3,
    }

    /// <summary>
    /// Each product has its own explicit number, so the order of the lines does not matter. None at
    /// 0 is the value of an unset field.
    /// </summary>
    public enum SubscriptionProduct
    {
        None = 0,
        NormalCompany = 1,
        DeactivatedCompany = 2,
        AutomationPackage = 3,
        NormalUser = 4,
        AccessUser = 5,
        ServerUser = 6,
        UnivisorUser = 7,
        BasePackage = 8,
        BusinessPackage = 9,
        BusinessPackagePlus = 10,
        LogisticModule = 11,
        ProjectModule = 12,
        CRM = 13,
        OrderPurchase = 14,
        /// <summary>
        /// Unused keeps 15 taken. A new product given 15 would compare equal to this member, so new
        /// products continue after ViewUser at 47.
        /// </summary>
        Unused = 15,
        Production = 16,
        DatabaseLevel1 = 17,
        FreeDatabase = 18,
        FirstUser = 19,
        Charge = 20,
        DatabaseLevel2 = 21,
        DatabaseLevelUnlimited = 22,
        UsersPlus100 = 23,
        UnlimitedSpeed = 24,
        InvoiceUser = 25,
        DataEntryUser = 26,
        EntendedSecurity = 27,
        FixedAssets = 28,
        UserProfiles = 29,
        TraceFieldChanges = 30,
        DirectDebit = 31,
        ProjectTime = 32,
        ProjectFixedPrice = 33,
        ReactiveCompany = 34,
        MinUnivisorPrice = 35,
        CPUFree = 36,
        CPUExtra = 37,
        PaperFlow = 38,
        BookkeepingUser = 39,
        TransArchive = 40,
        OdataUsers = 41,
        Aiia = 42,
        IntegrationPack = 43,
        TimeUser = 44,
        Datev = 45,
        TorlatecScan = 46,
        ViewUser = 47,
    }

    /// <summary>
    /// A entity that supports serialization to Melleza, level5 and user profile 
    /// </summary>
    public interface TorlatecStreamableEntity // also used by server ProcessStream
    {
        /// <summary>
        /// Gets the reader together with a version number, so an implementation can choose which
        /// fields to read from the version the data was written with.
        /// </summary>
        void loadFields(CustomReader r, int SavedWithVersion);
        /// <summary>
        /// Gets the writer and the version to write. Data written here can only be read back
        /// correctly when loadFields is given the same version number.
        /// </summary>
        void saveFields(CustomWriter w, int SaveVersion);
        /// <summary>
        /// Maps the version a client sends to the version this entity reports, so the answer can
        /// differ from one client to another.
        /// </summary>
        int Version(int ClientAPIVersion);
        /// <summary>
        /// Gives the entity's class as an int. Several such class ids appear as the last members of
        /// CompanyLayoutType.
        /// </summary>
        int ClassId();
    }

    /// <summary>
    /// Adds a settable CompanyId and a base type to the streaming contract, so every base entity
    /// can also be loaded and saved through TorlatecStreamableEntity.
    /// </summary>
    public interface TorlatecBaseEntity : TorlatecStreamableEntity
    {
        /// <summary>
        /// Returns a Type, not an instance, so callers get the base class of the entity rather than
        /// an object of it.
        /// </summary>
        Type BaseEntityType();

        int CompanyId { get; set; }
    }

    /// <summary>
    /// Naming TorlatecStreamableEntity again adds nothing, because TorlatecBaseEntity already
    /// extends it.
    /// </summary>
    public interface TorlatecChildEntity : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        /// <summary>
        /// Takes the master as a TorlatecBaseEntity. MasterIsSet lets a caller check first whether
        /// SetMaster has already been called for this child.
        /// </summary>
        void SetMaster(TorlatecBaseEntity MasterEntity);
        Boolean MasterIsSet();
        /// <summary>
        /// Returns the master's Type, not the master object, so code that needs the master instance
        /// cannot get it through this member.
        /// </summary>
        Type GetMaster();
    }

    /// <summary>
    /// Implicit values: Standard 0, Server 1, TimeUser 2. Standard is what an unset field holds.
    /// </summary>
    public enum UserType
    {
        Standard,
        Server,
        TimeUser
    }
}
namespace Torlatec.Common.User
{
    /// <summary>
    /// The values rise with the level of access, so a numeric test such as value &gt;= Modify is
    /// true for both Modify (2) and Full (3).
    /// </summary>
    public enum CompanyPermissions
    {
        NoAccess = 0,
        Readonly = 1,
        Modify = 2,
        Full = 3
    }

    /// <summary>
    /// Numbered 0 to 22, and then FixedProfile at 28.
    /// </summary>
    public enum CompanyTasks
    {
        AsOwner = 0,
        BaseData = 1,
        FinancialYear = 2,
        Ledger = 3,
        LedgerDailyJournal = 4,
        LedgerDocuments = 5,
        Debtor = 6,
        Sales = 7,
        Inventory = 8,
        Project = 9,
        ProjectJournal = 10,
        SetupUserTables = 11,
        RunUserTableGroup1 = 12,
        RunUserTableGroup2 = 13,
        RunUserTableGroup3 = 14,
        Crm = 15,
        InventoryJournal = 16,
        Creditor = 17,
        Purchase = 18,
        Production = 19,
        Tools = 20,
        Company = 21,
        CompanyDocuments = 22,
        /// <summary>
        /// The numbers 23 to 27 have no member. Casting one of them to CompanyTasks gives a value
        /// that Enum.IsDefined rejects and that ToString prints as a plain number.
        /// </summary>
        FixedProfile = 28
    }

    /// <summary>
    /// None at 0 is what an unset profile holds. The other three values are explicit, so reordering
    /// does not change them.
    /// </summary>
    public enum FixedProfiles
    {
        None = 0,
        Invoice = 1,
        ProjectTimeUser = 2,
        View = 3
    }

    /// <summary>
    /// The UL_ variants and the plain variants of a device are different numbers: for example
    /// UL_IPhone is 0 and IPhone is 8, and UL_IPad is 10 and IPad is 9.
    /// </summary>
    public enum LoginType
    {
        UL_IPhone = 0,
        UL_MAC = 1,
        UL_Windows = 2,
        UL_Android = 3,
        PC_Portal = 4,
        MAC_Portal = 5,
        PC_Windows = 6,
        Android = 7,
        IPhone = 8,
        IPad = 9,
        UL_IPad = 10,
        HTML = 11,
        API = 12,
        WPFClient = 13,
        COREClient = 14,
        Connect = 15,
    }

    /// <summary>
    /// Explicit values 0 to 4. NotLoggedIn at 4 comes after the three severity levels and the
    /// exception level, so it is not part of a severity range.
    /// </summary>
    public enum UserNotificationType { Info = 0, Warning = 1, Error = 2, Exception = 3, NotLoggedIn = 4 }

    // note this shows up on the portal/national
    public enum UserRoles : byte
    {
        /// <summary>
        /// A standard user.
        /// </summary>
        Standard = 0,

        /// <summary>
        /// A company admin.
        /// </summary>
        CompanyAdmin = 1,

        /// <summary>
        /// An accountant.
        /// </summary>
        Accountant = 2,

        /// <summary>
        /// A reseller.
        /// </summary>
        Reseller = 3,

        /// <summary>
        /// A distributor.
        /// </summary>
        Distributor = 4,

        /// <summary>
        /// An admin.
        /// </summary>
        Admin = 5,

        /// <summary>
        /// A system admin.
        /// </summary>
        SystemAdmin = 6
    }

    /// <summary>
    /// Open at 0 means a status that was never set reads as Open.
    /// </summary>
    public enum UserStatus
    {
        /// <summary>
        /// The user is non blocked and manufacturer access is granted.
        /// </summary>
        Open = 0,

        /// <summary>
        /// The user is blocked and cannot enter Torlatec manufacturer.
        /// </summary>
        Blocked = 1,

        /// <summary>
        /// The user is deleted.\duplicated.
        /// </summary>
        Deleted = 2
    }
}
namespace Torlatec.DataModel
{
    /// <summary>
    /// Stored in a byte with implicit values: StraightLinePct 0, StraightLineLife 1,
    /// ReducingBalancePct 2, ReducingBalanceLife 3, ReducingBalanceMonthPct 4, ImmediateWriteDown
    /// 5, Manual 6, FullyDepreciated 7.
    /// </summary>
    public enum AssetDepreciationMethod : byte
    {
        StraightLinePct = 0,  // Pro-rata
        StraightLineLife,
        ReducingBalancePct,
        ReducingBalanceLife,
        ReducingBalanceMonthPct,
        ImmediateWriteDown,
        Manual, // Manual
        FullyDepreciated,
    }

    /// <summary>
    /// Stored in a byte with implicit values: Created 0, InUse 1, Hold 2, Sold 3, Disposed 4,
    /// WrittenOff 5. Created is what an unset field holds.
    /// </summary>
    public enum AssetStatusType : byte
    {
        Created = 0,
        InUse,
        Hold,
        Sold,
        Disposed,
        WrittenOff,
    }


    /// <summary>
    /// Each member has an explicit value, so SalesAndBuy at 0 is what a new item holds until it is
    /// set.
    /// </summary>
    public enum BOMMoveType
    {
        /// <summary>
        /// Treated as normal Stock Item. Can be sold and also bought.
        /// </summary>
        SalesAndBuy = 0,
        /// <summary>
        /// Is subject to inventory but deducted from the inventory when sold.
        /// Kitt items are defined as this type
        /// </summary>
        SalesOnly = 1,
        /// <summary>
        /// Is only available for purchase.
        /// </summary>
        BuyOnly = 2,
        /// <summary>
        /// When on Production Order is registered as finished then available for sale or for another productin order.
        /// </summary>
        ReportAsFinished = 3,
    }

    /// <summary>
    /// Explicit values 0 to 2, so Propertional is what an unset quantity type holds. The member
    /// keeps its spelling, since renaming it would break code that refers to it by name.
    /// </summary>
    public enum BOMQtyType
    {
        /// <summary>
        /// Qty in BOM is multiplied by number of Production Part
        /// </summary>
        Propertional = 0,
        /// <summary>
        /// Constant Qty from BOM
        /// </summary>
        Fixed = 1,
        /// <summary>
        /// Constant Qty from BOM per UNIT
        /// </summary>
        PerUnit = 2
    }

    /// <summary>
    /// Backed by int, with Decimal2 at 0, so a column whose format was never set is shown with two
    /// decimals.
    /// </summary>
    public enum BalanceColumnFormat : int
    {
        Decimal2 = 0,
        Decimal1 = 1,
        Decimal0 = 2,
        Thousand = 3,
    }

    /// <summary>
    /// Explicit values 0 to 10, with FromTrans at 0 as the value of an unset method. The quantity
    /// methods TransQty and BudgetQty come last, at 9 and 10.
    /// </summary>
    public enum BalanceColumnMethod : int
    {
        FromTrans = 0,
        FromBudget = 1,
        ColAMinusColB = 2,
        ColAMinusColBDivColB = 3,
        ColAMinusColBDivColBPct = 4,
        Account100 = 5,
        ColAPlusColB = 6,
        SumAtoB = 7,
        OnlyJournals = 8,
        TransQty = 9,
        BudgetQty = 10,
    }

    /// <summary>
    /// Stored in a byte, with None at 0 and every bank numbered explicitly up to 65, well inside
    /// the byte limit of 255.
    /// </summary>
    public enum Bank : byte
    {
        None = 0,
        AlmBrandBank = 1,
        AndelskassenFaelleskassen = 2,
        ArbejdernesLandsbank = 3,
        BankNordik = 4,
        Basisbank = 5,
        NordoyaSparikassi = 6,
        BroagerSparekasse = 7,
        DanskeAndelskassersBank = 8,
        DenJyskeSparekasse = 9,
        DjurslandsBank = 10,
        DragsholmSparekasse = 11,
        DronninglundSparekasse = 12,
        Betri = 13,
        FanoeSparekasse = 14,
        FasterAndelskasse = 15,
        Folkesparekassen = 16,
        FroerupAndelskasse = 17,
        FroesSparekasse = 18,
        FroeslevMollerupSparekasse = 19,
        FynskeBank = 20,
        Groenlandsbanken = 21,
        Handelsbanken = 22,
        HvidbjergBank = 23,
        IkanoBank = 24,
        JutlanderBank = 25,
        JyskeBank = 26,
        KlimSparekasse = 27,
        KoebenhavnsAndelskasse = 28,
        Kreditbanken = 29,
        LangaaSparekasse = 30,
        LollandsBank = 31,
        LaegernesBank = 32,
        LaanogSparBank = 33,
        MerkurAndelskasse = 34,
        MiddelfartSparekasse = 35,
        MoensBank = 36,
        NordfynsBank = 37,
        NykreditBank = 38,
        RingkjoebingLandbobank = 39,
        RiseFlemloeseSparekasse = 40,
        RoendeSparekasse = 41,
        SallingBank = 42,
        SaxoPrivatbank = 43,
        SkjernBank = 44,
        SparNordBank = 45,
        SparekassenBalling = 46,
        SparekassenBredebro = 47,
        SparekassenDenLilleBikube = 48,
        SparekassenDjursland = 49,
        SpksforNrNebelogOmegn = 50,
        SparekassenFyn = 51,
        SparekassenKronjylland = 52,
        SparekassenSjaelland = 53,
        SparekassenThy = 54,
        SparekassenVendsyssel = 55,
        SuduroyarSparikassi = 56,
        Swedbank = 57,
        Sydbank = 58,
        SoenderhaaHoerstedSparekasse = 59,
        Totalbanken = 60,
        VestjyskBANK = 61,
        NordJyskeBank = 62,

        /// <summary>
        /// The last three members continue the same numbering at 63 to 65.
        /// </summary>
        Nordea = 63,
        Aiia = 64,
        BankNordikGL = 65
    }

    /// <summary>
    /// Implicit values 0 to 6. Members that share a name with a Bank member have different numbers
    /// here (Bank gives them 63 and 64, this enum 4 and 6), so a value cannot be cast from one enum
    /// to the other.
    /// </summary>
    public enum BankAPI : byte
    {
        None,
        Bankdata,
        BEC,
        SDC,
        Nordea,
        BankConnect,
        Aiia
    }

    /// <summary>
    /// Stored in a byte with explicit values 0 to 8, so adding a format means picking the next free
    /// number.
    /// </summary>
    public enum BankImportFormatType : byte
    {
        CSV = 0,
        PBS_Danmark_FIK = 1,
        MT940 = 2,
        CAMT053 = 3,

        //International outside Denmark
        LANDSBANKINN = 4,
        ISLANDSBANKI = 5,
        ARION = 6,
        /// <summary>
        /// CAMT054 is 7 and CAMT052 is 8. CamtTypeEnum numbers the same formats as Camt52 1, Camt53
        /// 2 and Camt54 3, so the two enums cannot be cast into each other.
        /// </summary>
        CAMT054 = 7,
        CAMT052 = 8
    }

    /// <summary>
    /// Explicit values 0 to 6 in the order a campaign moves through, with Created as the unset
    /// value.
    /// </summary>
    public enum CampaignStatus
    {
        Created = 0,
        Planned = 1,
        Started = 2,
        Running = 3,
        Finished = 4,
        Evaluating = 5,
        Terminated = 6,
    }

    /// <summary>
    /// Explicit values, with Other at 0, so an unset campaign type reads as Other.
    /// </summary>
    public enum CampaignType
    {
        Other = 0,
        Telephony = 1,
        Email = 2,
        Mail = 3,
        Exhibition = 4,
        Television = 5,
        Seminar = 6,
    }

    /// <summary>
    /// None at 0 means no CAMT type. The other values are numbered by the message type, not by the
    /// values BankImportFormatType uses.
    /// </summary>
    public enum CamtTypeEnum : byte
    {
        None = 0,
        Camt52 = 1,
        Camt53 = 2,
        Camt54 = 3
    }

    /// <summary>
    /// Stored in a byte with explicit values 0 to 11, so Sum is what an unset category holds.
    /// </summary>
    public enum CategoryType : byte
    {
        Sum = 0,
        Revenue = 1,
        Materials = 2,
        ExternalWork = 3,
        Labour = 4,
        Expenses = 5,
        Miscellaneous = 6,
        Other = 7,
        Header = 8,
        Adjustment = 9,
        OnAccountInvoicing = 10,
        IncomingPayments = 11,
    }

    /// <summary>
    /// Implicit values: Admin 0, Distributor 1, Reseller 2. UserRoles has members with the same
    /// names at 5, 4 and 3, so a cast between the two enums changes the meaning.
    /// </summary>
    public enum ChargeTypeNames
    {
        Admin,
        Distributor,
        Reseller,
    }

    /// <summary>
    /// Explicit values 0 to 5. Open at 0 is the state of a record that has not been closed.
    /// </summary>
    public enum CloseReasonType
    {
        Open = 0,
        Bought_Torlatec = 1,
        Bought_Other = 2,
        Bought_Nothing = 3,
        Canceled = 4,
        ChangeToUnivisor = 5
    }

    /// <summary>
    /// AccountStatement to Collection (4 to 9) are the matching DebtorEmailType members (1 to 6)
    /// plus three. For example, CollectionLetter1 is 6 here and 3 there, so the two enums cannot be
    /// cast into each other directly.
    /// </summary>
    public enum CompanyDocumentUse
    {
        TopBarLogo = 0,
        Icon = 1,
        CompanyLogo = 2,
        BodyOfEmail = 3,
        AccountStatement = 4,
        InterestNote = 5,
        CollectionLetter1 = 6,
        CollectionLetter2 = 7,
        CollectionLetter3 = 8,
        Collection = 9
    }

    /// <summary>
    /// Layout type
    /// </summary>
    public enum CompanyLayoutType : byte
    {
        /// <summary>
        /// Invoice
        /// </summary>
        Invoice = 0,
        /// <summary>
        /// Creditnote
        /// </summary>
        Creditnote,
        /// <summary>
        /// Pack note
        /// </summary>
        Packnote,
        /// <summary>
        /// Order confirmation
        /// </summary>
        OrderConfirmation,
        /// <summary>
        /// Offer
        /// </summary>
        Offer,
        /// <summary>
        /// Purchase order
        /// </summary>
        PurchaseOrder,
        /// <summary>
        /// Purchase requisition
        /// </summary>
        Requisition,
        /// <summary>
        /// Purchase invoice
        /// </summary>
        PurchaseInvoice,
        /// <summary>
        /// Purchase pack note
        /// </summary>
        PurchasePacknote,
        /// <summary>
        /// Picking List
        /// </summary>
        PickingList,
        /// <summary>
        /// Application Response
        /// </summary>
        ApplicationResponse,
        /// <summary>
        /// unused2 and unused3 hold 11 and 12, so the members after them keep their numbers.
        /// </summary>
        unused2,
        unused3,

        // from here not in sale
        AccountStatement,
        /// <summary>
        /// Implicit values continue from AccountStatement at 13: CollectionLetter 14, Interest 15,
        /// CrmEmail 16, DocumentApproval 17.
        /// </summary>
        CollectionLetter,
        Interest,
        CrmEmail,
        DocumentApproval,
        // Table ids (the entities' CLASSID) that UserDocs compares with its _TableId
        GLAccount = 4, InvItem = 23, Debtor = 50, Creditor = 51, Contact = 60, DebtorOrder = 71, CreditorOrder = 72, DebtorOffer = 73,
        /// <summary>
        /// Because the enum is a byte, every class id listed here must be at most 255, and
        /// ProductionOrder at 205 fits. GLAccount at 4 has the same value as Offer, so the two
        /// compare equal and cannot both be case labels in one switch.
        /// </summary>
        Project = 91, Employee = 95, CrmProspect = 184, ProductionOrder = 205,
    }

    /// <summary>
    /// Explicit values 0 to 25. NoRefRowId (0) and NoRefRowId2 (13) are different values even
    /// though they share a name stem.
    /// </summary>
    public enum CompanyNumberType
    {
        NoRefRowId = 0,
        SalesOrder = 1,
        PurchaceOrder = 2,
        SalesOffer = 3,
        SalesInvoice = 4,
        InvTrans = 5,
        DefRowId = 6,
        GLJournalRowId = 7,
        InvJournalRowId = 8,
        InvPricelistRowId = 9,
        ProjectTransRowId = 10,
        DCOrderRowId = 11,
        ContactRowId = 12,
        NoRefRowId2 = 13,
        DCTransRowId = 14,
        InvRowId = 15,
        TableDataRowId = 16,
        FrmFollowUpRowId = 17,
        ProjectTaskRowId = 18,
        ProspectRowId = 19,
        PackNote = 20,
        ProductionOrder = 21,
        DeliveryNoteLineId = 22,
        ParameterRowId = 23,
        PaymentId = 24,
        TransferOrder = 25
    }

    /// <summary>
    /// Stored in a byte, with Client at 0 as the value of an unset company type.
    /// </summary>
    public enum CompanyTypeType : byte
    {
        Client = 0,
        Evaluation = 1,
        Test = 2,
        Partner = 3,
        Training = 4,
        Demo = 5,
    }

    /// <summary>
    /// Stored in a byte. Every title has an explicit number from 0 to 55, so inserting a title
    /// between others does not renumber existing ones.
    /// </summary>
    public enum ContactTitle : byte
    {
        /// <summary>
        /// Contact
        /// </summary>
        Contact = 0,

        /// <summary>
        /// Sales representative
        /// </summary>
        SalesRep = 1,

        /// <summary>
        /// Purchase representative
        /// </summary>
        PurchaseRep = 2,

        /// <summary>
        /// Finance
        /// </summary>
        Finance = 3,

        /// <summary>
        /// Support
        /// </summary>
        Support = 4,

        /// <summary>
        /// Legal representative
        /// </summary>
        LegalRep = 5,

        /// <summary>
        /// Marketing representative
        /// </summary>
        MarketingRep = 6,

        /// <summary>
        /// Secretary
        /// </summary>
        Secretary = 7,

        /// <summary>
        /// Manager
        /// </summary>
        Manager = 8,

        /// <summary>
        /// Owner
        /// </summary>
        Owner = 9,

        /// <summary>
        /// Supervisor
        /// </summary>
        Supervisor = 10,

        /// <summary>
        /// Employee
        /// </summary>
        Employee = 11,

        /// <summary>
        /// Technician
        /// </summary>
        Technician = 12,

        /// <summary>
        /// Apprentice
        /// </summary>
        Apprentice = 13,

        /// <summary>
        /// Project responsible
        /// </summary>
        ProjectResponsible = 14,

        /// <summary>
        /// Freelance
        /// </summary>
        Freelance = 15,

        /// <summary>
        /// Management
        /// </summary>
        Management = 16,

        /// <summary>
        /// Project manager
        /// </summary>
        ProjectManager = 17,

        /// <summary>
        /// CEO
        /// </summary>
        CEO = 18,

        /// <summary>
        /// Chairman
        /// </summary>
        Chairman = 19,

        /// <summary>
        /// Board member
        /// </summary>
        BoardMember = 20,

        /// <summary>
        /// Skilled worker
        /// </summary>
        SkilledWorker = 21,

        /// <summary>
        /// Unskilled worker
        /// </summary>
        UnskilledWorker = 22,

        /// <summary>
        /// Foreman
        /// </summary>
        Foreman = 23,

        /// <summary>
        /// Production manager
        /// </summary>
        ProductionManager = 24,

        /// <summary>
        /// Member
        /// </summary>
        Member = 25,

        /// <summary>
        /// Accountant
        /// </summary>
        Accountant = 26,

        /// <summary>
        /// Certified accountant
        /// </summary>
        CertifiedAccountant = 27,

        /// <summary>
        /// Chartered accountant
        /// </summary>
        CharteredAccountant = 28,

        /// <summary>
        /// Chief financial officer
        /// </summary>
        CFO = 29,

        /// <summary>
        /// Chief technology officer
        /// </summary>
        CTO = 30,

        /// <summary>
        /// Chief operations officer
        /// </summary>
        COO = 31,

        /// <summary>
        /// Student
        /// </summary>
        Student = 32,

        /// <summary>
        /// Assistant
        /// </summary>
        Assistant = 33,

        /// <summary>
        /// Sales director
        /// </summary>
        SalesDirector = 34,

        /// <summary>
        /// Director
        /// </summary>
        Director = 35,

        /// <summary>
        /// Chief information officer
        /// </summary>
        CIO = 36,

        /// <summary>
        /// Lawyer
        /// </summary>
        Lawyer = 37,

        /// <summary>
        /// Spouse
        /// </summary>
        Spouse = 38,

        /// <summary>
        /// Shareholder
        /// </summary>
        Shareholder = 39,

        /// <summary>
        /// Bank
        /// </summary>
        Bank = 40,

        /// <summary>
        /// Bookkeeper
        /// </summary>
        Bookkeeper = 41,

        /// <summary>
        /// Municipality
        /// </summary>
        Municipality = 42,

        /// <summary>
        /// Co auditor
        /// </summary>
        CoAuditor = 43,

        /// <summary>
        /// Private
        /// </summary>
        Private = 44,

        /// <summary>
        /// Mailing address
        /// </summary>
        MailingAddress = 45,

        /// <summary>
        /// Employee manager
        /// </summary>
        EmployeeManager = 46,

        /// <summary>
        /// Developer
        /// </summary>
        Developer = 47,

        /// <summary>
        /// Senior Developer
        /// </summary>
        SeniorDeveloper = 48,

        /// <summary>
        /// Consultant
        /// </summary>
        Consultant = 49,

        /// <summary>
        /// Senior Consultant
        /// </summary>
        SeniorConsultant = 50,

        /// <summary>
        /// Development
        /// </summary>
        Development = 51,

        /// <summary>
        /// IT Manager
        /// </summary>
        ITManager = 52,

        /// <summary>
        /// Tecnical Manager
        /// </summary>
        TechnicalManager = 53,

        /// <summary>
        /// Department Manager
        /// </summary>
        DepartmentManager = 54,

        /// <summary>
        /// Responsible
        /// </summary>
        Responsible = 55,
    }

    /// <summary>
    /// Values are implicit, and the trailing comments mark every fifth value. Inserting a member
    /// anywhere except at the end shifts every later number, for example CashReport from 34.
    /// </summary>
    public enum ContentTypes
    {
        Unknown,
        BankStatement,        // 1
        Invoice,
        Receipt,
        Statement,
        HourStatement,        // 5
        YearlyDeclaration,
        TravelExpense,
        EmployeeExpense,
        PersonalExpense,
        Documentation,        // 10
        Documents,
        Hotel,
        Restaurant,
        Expenses,
        PurchaseInvoice,      // 15
        CreditNote,
        CreditCardExpense,
        CashPaid,
        SalaryExpense,
        CashSales,            // 20
        CollectionLetter,
        Outlay,
        Course,
        SalesOrder,
        PurchaseOrder,        // 25
        Offer,
        PackNote,
        Mileage,
        Disbursement,
        PrivateOutlay,        // 30
        InvoiceSpecification,
        ProformaInvoice,
        Presents,
        CashReport,
    }

    /// <summary>
    /// The hexadecimal literals are just the numbers 0 to 8. NotConverted at 0 is what a company
    /// holds when the field was never set.
    /// </summary>
    public enum ConvertFromType : byte
    {
        NotConverted = 0x0,
        Other = 0x1,
        C5 = 0x2,
        Eco = 0x3,
        eCtrl = 0x4,
        Nav = 0x5,
        dk_Iceland = 0x6,
        Dinero = 0x7,
        FocusIT = 0x8
    }

    /// <summary>
    /// Explicit values 0 and 1, with DirectExpense as the unset default.
    /// </summary>
    public enum CostRecognitionType
    {
        DirectExpense = 0,
        WIP = 1
    }

    /// <summary>
    /// Stored in a byte with explicit values 0 to 3, so Fixed is the costing method of an unset
    /// item.
    /// </summary>
    public enum CostType : byte
    {
        Fixed = 0,
        Average = 1,
        FIFO = 2,
        Manual = 3,
    }

    /// <summary>
    /// Stored in a byte with explicit values 0 to 6. None at 0 means the member has no type.
    /// </summary>
    public enum CrmCampaignMemberType : byte
    {
        None = 0,
        Debtor = 1,
        Creditor = 2,
        Prospect = 3,
        Contact = 4,
        Project = 5,
        ProjectTask = 6,
        /// <summary>
        /// Another member without a value placed after Order would get Debtor + 1, which is 2, and
        /// would equal Creditor. New members belong before this alias.
        /// </summary>
        Order = Debtor, // a sales order, whose __DCType() is 1
    }

    /// <summary>
    /// Stored in a byte, with None at 0 meaning no mask. Each other mask is a separate value, not a
    /// bit flag.
    /// </summary>
    public enum CustomFieldMask : byte
    {
        None = 0,
        Www = 1,
        Email = 2,
        Price = 3,
        Password = 4,
    }

    public enum CustomTypeCode : byte
    {
        /// <summary>
        /// Codes 0 to 13 are the field types, numbered explicitly, so the order of the lines does
        /// not matter.
        /// </summary>
        Empty = 0,        // If array, do not forget to offset with 2
        String = 1,
        Boolean = 2,
        Integer = 3,
        Money = 4,
        Date = 5,
        DateTime = 6,
        Double = 7,
        Single = 8,
        Enum = 9,
        AppEnum = 10,
        RowIdRef = 11,
        EnumInt = 12,
        RowIdRefKey = 13,
        // Argument tags of UserSQLDB calls; the first four are the same codes under other names.
        NullMarker = Empty,
        Bool = Boolean,
        SmallDate = Date,
        Float = Single,
        /// <summary>
        /// Long and RowId continue at 14 and 15, after RowIdRefKey at 13, so they do not collide
        /// with any field-type code.
        /// </summary>
        Long = 14,
        RowId = 15,
    }

    /// <summary>
    /// Sent at 0 means a status that was never set reads as Sent.
    /// </summary>
    public enum DCDocStatus : byte
    {
        Sent = 0,
        Error = 1,
        Retry = 2,
        Ok = 3
    }

    /// <summary>
    /// Implicit values: email 0, oioubl 1, peppol 2, BS 3, LS 4, Claims 5, SDD 6, eDelivery 7. UBL
    /// is an alias that equals eDelivery.
    /// </summary>
    public enum DCDocType : byte
    {
        email = 0,
        oioubl,
        peppol,
        BS,
        LS,
        Claims,
        SDD,
        eDelivery,
        UBL = eDelivery,
    }

    /// <summary>
    /// Values are implicit: Other 0, Payment 1, Prepayment 2, PartialPayment 3, Invoice 4,
    /// Creditnote 5, Fee 6, Discount 7, InterestFee 8, CollectionLetter 9, Collection 10, WriteOff
    /// 11, Rounding 12, ExchangeRateDif 13.
    /// </summary>
    public enum DCPostType : byte
    {
        /* Amounts that should not appear in statements */
        Other = 0,
        Payment,
        Prepayment,
        PartialPayment,

        /* Amounts that appear in statments */
        Invoice,
        Creditnote,

        /* Amounts that may be written off when amount is too small */
        Fee,
        Discount,
        InterestFee,
        CollectionLetter,
        Collection,
        WriteOff,
        Rounding,
        ExchangeRateDif,

        // Insert new types before this line	
        PennyDif,
        VatRounding,
        Cancellation,
        PaymentCharge,
        Primo,
    }

    /// <summary>
    /// Specify What is Credit and Debet for the account.
    /// Refer GL Account->Blue Arrow...Credit and Debet
    /// </summary>
    public enum DebitCreditPreference : byte
    {
        /// <summary>
        /// No Preference; Normal Case.
        /// </summary>
        None = 0,

        /// <summary>
        /// Debit Entry as Positive
        /// </summary>
        Debet = 1,

        /// <summary>
        /// Credit Entry as Positive
        /// </summary>
        Credit = 2
    }

    /// <summary>
    /// Implicit values 0 to 15 in list order. For example, Packnote is 7 and PickingList is 15, so
    /// a new member belongs at the end to keep those numbers.
    /// </summary>
    public enum DebtorEmailType
    {
        Invoice,
        AccountStatement,
        InterestNote,
        CollectionLetter1,
        CollectionLetter2,
        CollectionLetter3,
        Collection,
        Packnote,
        OrderConfirmation,
        Offer,
        PurchaseOrder,
        Requisition,
        PurchaseInvoice,
        PaymentReminder,
        PurchasePacknote,
        PickingList,
    }

    /// <summary>
    /// Explicit values 0 to 3, so NetsLS is the format of an unset field.
    /// </summary>
    public enum DebtorPaymFormatType
    {
        NetsLS = 0,
        NetsBS = 1,
        Iceland = 2,
        SEPA = 3
    }

    /// <summary>
    /// Pending at 0 means a new payment reads as Pending until it is set to Ok or Error.
    /// </summary>
    public enum DebtorPaymentStatus
    {
        Pending = 0,
        Ok = 1,
        Error = 2
    }

    /// <summary>
    /// Implicit values None 0, CORE 1, B2B 2. None is the value of an unset scheme.
    /// </summary>
    public enum DirectDebitScheme
    {
        None,
        CORE,
        B2B
    }

    /// <summary>
    /// Explicit values 0 to 3, so Cost is the distribution basis when nothing else is chosen.
    /// </summary>
    public enum DistributeType
    {
        Cost = 0,
        Weight = 1,
        Volume = 2,
        Cartons = 3
    }
    /// <summary>
    /// Explicit values 0 to 5, with AmountPerQty as the unset default.
    /// </summary>
    public enum DutyCalculateType
    {
        AmountPerQty = 0,
        FixedAmount = 1,
        PctSalesValue = 2,
        PctCostValue = 3,
        Weight = 4,
        Volume = 5
    }

    /// <summary>
    /// Explicit values 0 to 4, with AsOrderLine as the unset default.
    /// </summary>
    public enum DutyShowOnInvoice
    {
        AsOrderLine = 0,
        IncludeInPrice = 1,
        Invisible = 2,
        OnceOnly = 3,
        OnceOnlySum = 4,
    }

    /// <summary>
    /// Every format has an explicit number from 0 to 16, so formats can be reordered without
    /// changing their values.
    /// </summary>
    public enum ExportFormatType
    {
        CSV = 0,
        NETS_Norge = 1,
        ISO20022_DK = 2,
        ISO20022_NO = 3,
        ISO20022_NL = 4,
        DanskeBank_CSV = 5,
        Nordea_CSV = 6,
        BankData = 7,
        BEC_CSV = 8,
        SDC = 9,
        ISO20022_DE = 10,
        ISO20022_EE = 11,
        BankConnect = 12,
        ISO20022_SE = 13,
        ISO20022_UK = 14,
        ISO20022_LT = 15,
        ISO20022_CH = 16
    }

    /// <summary>
    /// Only None and Depreciation have explicit values. The rest follow on: WriteUp 2, WriteDown 3,
    /// WriteOff 4, Acquisition 5, Sale 6, ReversedDepreciation 7, ReversedAcquisition 8.
    /// </summary>
    public enum FAMTransCodes : byte
    {
        None = 0,
        Depreciation = 1,
        WriteUp,
        WriteDown,
        WriteOff,
        Acquisition,
        Sale,
        ReversedDepreciation,
        ReversedAcquisition,
    }

    /// <summary>
    /// NotOpen at 0 means a period whose state was never set reads as not open.
    /// </summary>
    public enum FinancePeriodeState
    {
        NotOpen = 0,
        Open = 1,
        Blocked = 2,
        Closed = 3
    }

    /// <summary>
    /// Backed by int, with Inbox at 0 as the folder of a new entry whose folder was never set.
    /// </summary>
    public enum FolderType : int
    {
        Inbox = 0,
        ToApprove = 1,
        Approved = 2,
        Rejected = 3,
        Waiting = 4,
    }

    /// <summary>
    /// Implicit values 0 to 12, from None to Won, so Lost is 11 and Won is 12.
    /// </summary>
    public enum FollowUpAction
    {
        None,
        Waiting,
        PhoneCall,
        Meeting,
        Visit,
        Demonstration,
        Negotiation,
        Renegotiation,
        Offer,
        Sales,
        Email,
        Lost,
        Won,
    }

    /// <summary>
    /// Account type
    /// </summary>
    public enum GLAccountTypes : byte
    {
        /// <summary>
        /// Header
        /// </summary>
        Header = 0,

        /// <summary>
        /// Sum
        /// </summary>
        Sum,

        /// <summary>
        /// Calculation expression
        /// </summary>
        CalculationExpression,

        #region Profit and Lost
        /// <summary>
        /// Header 0, Sum 1 and CalculationExpression 2 are implicit. PL is pinned at 3, and the
        /// profit and loss types follow: Revenue 4, Income 5, Cost 6, CostOfGoodSold 7, Expense 8,
        /// Depreciasions 9.
        /// </summary>
        PL = 3,

        /// <summary>
        /// Revenue
        /// </summary>
        Revenue,

        /// <summary>
        /// Income
        /// </summary>
        Income,

        /// <summary>
        /// Cost
        /// </summary>
        Cost,

        /// <summary>
        /// Cost Of Good Sold
        /// </summary>
        CostOfGoodSold,

        /// <summary>
        /// Expense
        /// </summary>
        Expense,

        /// <summary>
        /// Depreciasions
        /// </summary>
        Depreciasions,

        #endregion

        #region Balance Sheet
        /// <summary>
        /// BalanceSheet is pinned at 10 and its types follow from Asset 11 to Provisions 24.
        /// Together with PL at 3, these values let a range test such as 3 &lt;= value &lt; 10 pick
        /// out profit and loss types.
        /// </summary>
        BalanceSheet = 10,

        /// <summary>
        /// Asset
        /// </summary>
        Asset,

        /// <summary>
        /// Fixed Assets
        /// </summary>
        FixedAssets,

        /// <summary>
        /// Current Asset
        /// </summary>
        CurrentAsset,

        /// <summary>
        /// Inventory
        /// </summary>
        Inventory,

        /// <summary>
        /// Debtor
        /// </summary>
        Debtor,

        /// <summary>
        /// LiquidAsset
        /// </summary>
        LiquidAsset,

        /// <summary>
        /// Bank
        /// </summary>
        Bank,

        /// <summary>
        /// Liability
        /// </summary>
        Liability,

        /// <summary>
        /// Equity
        /// </summary>
        Equity,

        /// <summary>
        /// Creditor
        /// </summary>
        Creditor,

        /// <summary>
        /// Share Capital
        /// </summary>
        ShareCapital,

        /// <summary>
        /// Long Term Debt
        /// </summary>
        LongTermDebt,

        /// <summary>
        /// Short Term Debt
        /// </summary>
        ShortTermDebt,

        /// <summary>
        /// Provisions
        /// </summary>
        Provisions,

        /// <summary>
        /// WIP is set explicitly to 25, the same number it would get implicitly after Provisions,
        /// so the region markers and the explicit value leave no gap.
        /// </summary>
        WIP = 25,

        #endregion
    }

    /// <summary>
    /// Implicit values 0 to 12. The trailing comment marks FixedAsset at 10, so ProjectWIP is 11
    /// and ProjectOrder 12.
    /// </summary>
    public enum GLDailyJournalPostedReference
    {
        External = 0,
        DailyJournal,
        DebtorInvoice,
        CreditorInvoice,
        ClosingSheet,
        InventoryJournal,
        ProjectJournal,
        RestateInventory,
        Production,
        TimeRegistration,
        FixedAsset,   // 10
        ProjectWIP,
        ProjectOrder
    }

    public enum GLJournalAccountType : byte
    {
        Finans = 0,
        Debtor = 1,
        Creditor = 2,
        /// <summary>
        /// A new member without a value after these aliases would get Finans + 1, which is 1, and
        /// would equal Debtor. New members belong before this line.
        /// </summary>
        Finance = Finans, LedgerAccount = Finans, GLAccount = Finans,
    }

    public enum GLJournalDate
    {
        Free = 0,
        Today = 1,
        Fixed = 2,
        /// <summary>
        /// A new member without a value after these aliases would get Free + 1, which is 1, and
        /// would equal Today.
        /// </summary>
        NA = Free, None = Free, // no posting date: each line keeps its own
    }

    /// <summary>
    /// Stored in a byte with explicit values 0 to 3, so Asset is 3.
    /// </summary>
    public enum GLTransRefType : byte
    {
        Finans = 0,
        Debtor = 1,
        Creditor = 2,
        Asset = 3,
        /// <summary>
        /// The aliases make None, Account and GLAccount all 0. A new member without a value after
        /// them would get 1, which equals Debtor.
        /// </summary>
        None = Finans, Account = Finans, GLAccount = Finans,
    }

    /// <summary>
    /// Gross and InclVat equal Brutto (0), and ExclVat equals Netto (1). A new member without a
    /// value after ExclVat would get 2, which equals Automatic.
    /// </summary>
    public enum GLVatCalculationMethod
    {
        Brutto = 0,
        Netto = 1,
        Automatic = 2,
        Gross = Brutto, InclVat = Brutto, ExclVat = Netto,
    }

    /// <summary>
    /// Explicit values 0 and 1, so an unset field reads as Sales.
    /// </summary>
    public enum GLVatSaleBuy
    {
        Sales = 0,
        Buy = 1
    }

    /// <summary>
    /// Gives access to user-defined fields held in UserField, through untyped and typed accessors
    /// that each come in a by-name form and a by-index form. UserFieldDef returns the field
    /// definitions, and UserFieldTableId says which table they belong to.
    /// </summary>
    public interface ITableFieldData
    {
        TableFieldDataRow UserField { get; set; }
        TableField[] UserFieldDef();
        /// <summary>
        /// Translates a field name into the position used by the by-index accessors, so a loop can
        /// look up the name once and then read by index.
        /// </summary>
        Int32 GetUserFieldIndex(String Name);
        Object GetUserField(String Name);
        Object GetUserFieldIdx(int index);
        /// <summary>
        /// The by-name setter returns a Boolean, while SetUserFieldIdx and the typed setters return
        /// nothing.
        /// </summary>
        Boolean SetUserField(String Name, Object value);
        void SetUserFieldIdx(int index, Object value);
        /// <summary>
        /// Takes the values of several fields as one Object array.
        /// </summary>
        void SetUserFields(Object[] Values);
        Int64 GetUserFieldInt64(int index);
        DateTime GetUserFieldDateTime(int index);
        /// <summary>
        /// The nullable variants return DateTime?, so a date field with no value can be told apart
        /// from a real date.
        /// </summary>
        DateTime? GetUserFieldDateTimeNull(int index);
        Double GetUserFieldDouble(int index);
        Single GetUserFieldSingle(int index);
        Boolean GetUserFieldBoolean(int index);
        String GetUserFieldString(int index);
        Int64 GetUserFieldInt64(String Name);
        DateTime GetUserFieldDateTime(String Name);
        DateTime? GetUserFieldDateTimeNull(String Name);
        Double GetUserFieldDouble(String Name);
        Single GetUserFieldSingle(String Name);
        Boolean GetUserFieldBoolean(String Name);
        String GetUserFieldString(String Name);
        void SetUserFieldInt64(String Name, Int64 value);
        void SetUserFieldDateTime(String Name, DateTime value);
        void SetUserFieldDateTimeNull(String Name, DateTime? value);
        void SetUserFieldDouble(String Name, Double value);
        void SetUserFieldSingle(String Name, Single value);
        void SetUserFieldBoolean(String Name, Boolean value);
        void SetUserFieldString(String Name, string value);
        void SetUserFieldInt64(int index, Int64 value);
        void SetUserFieldDateTime(int index, DateTime value);
        void SetUserFieldDateTimeNull(int index, DateTime? value);
        void SetUserFieldSingle(int index, Single value);
        void SetUserFieldDouble(int index, Double value);
        void SetUserFieldBoolean(int index, Boolean value);
        void SetUserFieldString(int index, String value);
        /// <summary>
        /// SetMaster and CompanyId repeat members of TorlatecChildEntity and TorlatecBaseEntity
        /// without inheriting them, so a class implementing both interfaces satisfies each pair
        /// with one public member.
        /// </summary>
        void SetMaster(TorlatecBaseEntity MasterEntity);
        int CompanyId { get; set; }
        /// <summary>
        /// Returns the table id as an int. It is a method, like ClassId in the streaming interface.
        /// </summary>
        int UserFieldTableId();
    }

    /// <summary>
    /// Implicit values: Hours 0, Vacation 1, OtherVacation 2, FlexTime 3, OverTime 4, Sickness 5,
    /// OtherAbsence 6, Mileage 7, Pause 8, OverTime2 9.
    /// </summary>
    public enum InternalType
    {
        Hours,
        Vacation,
        OtherVacation,
        FlexTime,
        OverTime,
        Sickness,
        OtherAbsence,
        Mileage,
        Pause,
        OverTime2,
    }

    /// <summary>
    /// Stored in a byte with implicit values: Movement 0, Debtor 1, Creditor 2, Adjustment 3,
    /// Counting 4, ProfitLoss 5, Obsolete 6, ReportAsFinished 7, IncludedInBOM 8, Opening 9,
    /// Project 10, WarehouseMovement 11.
    /// </summary>
    public enum InvMovementType : byte
    {
        Movement = 0,
        Debtor,
        Creditor,
        Adjustment,
        Counting,
        ProfitLoss,
        Obsolete,
        ReportAsFinished,
        IncludedInBOM,
        Opening,
        Project,
        WarehouseMovement, // used when creating javascript
        /// <summary>
        /// These aliases give other names to existing values. For example, Invoice and Sales are
        /// both 1, and Delivery and StockReceive are both 2, so they compare equal to Debtor and
        /// Creditor.
        /// </summary>
        Invoice = Debtor, Sales = Debtor, Withdrawal = Project, Delivery = Creditor, StockReceive = Creditor, Correction = Adjustment,
        /// <summary>
        /// The last alias equals WarehouseMovement (11), so a new member without a value after it
        /// would get 12, a number no other member uses yet.
        /// </summary>
        PhysicalInventory = Counting, ProductionOutput = ReportAsFinished, Production = IncludedInBOM, TransferProduction = WarehouseMovement,
    }

    /// <summary>
    /// Stored in a byte. Material types take 1 to 16, and named Reserved members hold the gaps, so
    /// each later block keeps its starting number.
    /// </summary>
    public enum InvPackagingCategoryEnum : byte
    {
        None = 0,
        Aluminum = 1,
        PlasticFlexible = 2,
        Glass = 3,
        FoodCartons = 4,
        Metal = 5,
        Carton = 6,
        Paper = 7,
        Wood = 8,
        Textile = 9,
        Porcelain = 10,
        Cork = 11,
        Ceramics = 12,
        Other = 13,
        PlasticHard = 14,
        PlasticPET = 15,
        PlasticFoam = 16,

        // 17-39 Reserved for later material types
        Reserved17 = 17,
        Reserved18 = 18,
        Reserved19 = 19,
        Reserved20 = 20,
        Reserved21 = 21,
        Reserved22 = 22,
        Reserved23 = 23,
        Reserved24 = 24,
        Reserved25 = 25,
        Reserved26 = 26,
        Reserved27 = 27,
        Reserved28 = 28,
        Reserved29 = 29,
        Reserved30 = 30,
        Reserved31 = 31,
        Reserved32 = 32,
        Reserved33 = 33,
        Reserved34 = 34,
        Reserved35 = 35,
        Reserved36 = 36,
        Reserved37 = 37,
        Reserved38 = 38,
        Reserved39 = 39,

        /// <summary>
        /// The second block starts at 40 with BB. Reserved46 to Reserved59 fill the rest of the gap
        /// up to Temp at 60.
        /// </summary>
        BB = 40,
        LMT = 41,
        EV = 42,
        IND1 = 43,
        IND2 = 44,
        SLI = 45,
        Reserved46 = 46,
        Reserved47 = 47,
        Reserved48 = 48,
        Reserved49 = 49,

        // Leeave some space ...
        Reserved50 = 50,
        Reserved51 = 51,
        Reserved52 = 52,
        Reserved53 = 53,
        Reserved54 = 54,
        Reserved55 = 55,
        Reserved56 = 56,
        Reserved57 = 57,
        Reserved58 = 58,
        Reserved59 = 59,
        Temp = 60,
        PC_Tablet = 61,
        LightSource = 62,
        BigEquipment = 63,
        SmallEquipment = 64,
        SmallITEquipment = 65,
        Photovoltic = 66,

        // 67-79 reserved for more types
        Reserved67 = 67,
        Reserved68 = 68,
        Reserved69 = 69,
        Reserved70 = 70,
        Reserved71 = 71,
        Reserved72 = 72,
        Reserved73 = 73,
        Reserved74 = 74,
        Reserved75 = 75,
        Reserved76 = 76,
        Reserved77 = 77,
        Reserved78 = 78,
        Reserved79 = 79,

        // Singe use .. from here
        FoodContainers = 80, 
        Packagingbags = 81, 
        BeverageContainers = 82, 
        DrinkingCups = 83, 
        PlasticCarrierBags = 84, 
        WetWipes = 85, 
        Balloons = 86, 
        FiltersTobacco = 87,
        /// <summary>
        /// MedicalBags equals FoodContainers (80), so a new member without a value after this line
        /// would get 81 and would equal Packagingbags.
        /// </summary>
        BBShopperBags = BB, SeaShippingContainers20 = Temp, MedicalBags = FoodContainers, // first member of each range
    }

    /// <summary>
    /// Stored in a byte, with levels 1 to 3 rising in order and None at 0 as the unset value.
    /// </summary>
    public enum InvPackagingRateLevel : byte
    {
        None = 0,
        LevelLow = 1,
        LevelMedium = 2,
        LevelHigh = 3,
    }

    // Produkt-Emballageart
    public enum InvPackagingType : byte
    {
        /// <summary>
        /// Explicit values 0 to 20, with None as the unset packaging type.
        /// </summary>
        None = 0,
        PackagingBox = 1,
        Box = 2,
        Bottle = 3,
        Label = 4,
        EuroPallet = 5,
        DisposablePallet = 6,
        Protection = 7,
        Bucket = 8,
        StretchFilm = 9,
        Bag = 10,
        Tin = 11,
        Tray = 12,
        Can = 13,
        Casket = 14,
        Styrofoam = 15,
        Other = 16,
        Lid = 17,
        Drum = 18,
        Recycling = 19,
        BubbleWrap = 20,
    }

    /// <summary>
    /// Stored in a byte, with None at 0 and three sorting categories at 1 to 3.
    /// </summary>
    public enum InvPackagingWasteSortingType : byte
    {
        None = 0,
        RecyclingWaste = 1,
        ResidualWaste = 2,
        HazardousWaste = 3,
    }

    /// <summary>
    /// Explicit values 0 to 3, so GeneralPriceSetup is the method used when none is chosen.
    /// </summary>
    public enum ItemPriceCalcMethods
    {
        GeneralPriceSetup = 0,
        ItemSalesPrice = 1,
        NettoCostPlusExtra = 2,
        BrottoCostPlusExtra = 3
    }

    /// <summary>
    /// Stored in a byte with implicit values: Item 0, Service 1, BOM 2, ProductionBOM 3.
    /// </summary>
    public enum ItemType : byte
    {
        Item = 0,
        Service,
        BOM,
        ProductionBOM
    }

    /// <summary>
    /// Stored in a byte with implicit values, so each unit's number is its position in the list:
    /// Pcs is 1, Kg 13, Hours 4 and MWH 120. Every member up to 255 fits, and inserting a unit
    /// anywhere but the end renumbers every unit after it.
    /// </summary>
    public enum ItemUnit : byte
    {
        None = 0,
        Pcs,
        Qty,
        Packages,
        Hours,
        Minutes,
        Days,
        Bottle,
        Milliliter,
        Centiliter,
        Deciliter,
        Litre,
        Milligram,
        Kg,
        Pallet,
        Box,
        mm,
        cm,
        Meter,
        km,
        Ton,
        mm2,
        cm2,
        m2,
        mm3,
        cm3,
        m3,
        Pair,
        Roll,
        Pack,
        Set,
        Weeks,
        Months,
        Years,
        Gram,
        Bag,
        Tube,
        Tin,
        Cartons,
        Cone,
        Yard,
        Pound,
        Person,
        Seat,
        CubicFeet,
        Hectolitre,
        Quarter,
        Length,
        MB,
        GB,
        TB,
        aLoad,
        Charges,
        Bundle,
        Dozen,
        Sack,
        Tray,
        Casket,
        Bucket,
        Unit,
        Hectare,
        Inch,
        Watt,
        Kilowatt,
        Megawatt,
        Batch,
        Can,
        Card,
        Container,
        Crate,
        Cup,
        Envelope,
        Jar,
        Rack,
        Jug,
        DisplayUnit,
        Carat,
        Ampoule,
        HectoKg,
        Lot,
        Percent,
        Sheet,
        Tablet,
        Bale,
        Spool,
        /// <summary>
        /// These take 85, 86 and 87, counted from None at 0, so their numbers depend on every
        /// member listed above them.
        /// </summary>
        Pcs1000,
        Pcs100,
        Pcs10,
        Joule,
        Kjoule,
        Drum,
        Keg,
        Kg10,
        Kwh,
        Barrel,
        PerThousand,
        CubicMetre,
        Seconds,
        Segment,
        Section,
        Contract,
        Feet,
        IBC,
        Tank,
        Serie,
        HalfYear,
        SquareFeet,
        SquareInch,
        CubicInch,
        Mjoule,
        Gjoule,
        Blk,
        Sessions,
        Shipments,
        Cartridge,
        Miles,
        Miles2,
        Duty,
        Pins,
        dm3,
        MWH,
    }
}
