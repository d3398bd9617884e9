/*
 * Shared enumerations and small interfaces. Countries are given twice: as byte-sized CountryCode
 * and as int CountryISOCode, whose members carry a display name, a two-letter code and a number as
 * attribute arguments. The numbers of the two enums pair up by position. Currencies, ErrorCodes
 * and several classification enums follow; most rely on implicit numbering, so a member's value
 * depends on where it stands. IRowId, IToolTip and the IReuseClass pair are contracts with no
 * implementation here. IReuseClass hangs a UniLinkedListNode<T> on the implementing object.
 */
using System;
namespace Torlatec.Common 
{
    /// <summary>
    /// Byte-based, so every value must fit 0–255. Unknown = 0 is the default. The members run
    /// 0x01–0xF8 in steps of one, eight per source line. They pair with CountryISOCode by number:
    /// Antarctica 0x01 = AQ 1, Denmark 0x39 = DK 57, Guadeloupe 0xF8 = GLP 248. A value converts
    /// between the two enums only through that shared number.
    /// </summary>
    public enum CountryCode : byte
    {
        /// <summary>
        /// The order is not alphabetical: Antarctica takes 0x01 ahead of Afghanistan 0x02. A new
        /// member cannot be slotted in by name without renumbering what follows.
        /// </summary>
        Unknown = 0x00, Antarctica = 0x01, Afghanistan = 0x02, Aland = 0x03, Albania = 0x04, Algeria = 0x05, AmericanSamoa = 0x06, Andorra = 0x07,
        Angola = 0x08, Anguilla = 0x09, AntiguaBarbuda = 0x0A, Argentina = 0x0B, Armenia = 0x0C, Aruba = 0x0D, AscensionIsland = 0x0E, Australia = 0x0F,
        Austria = 0x10, Azerbaijan = 0x11, Bahamas = 0x12, Bahrain = 0x13, Bangladesh = 0x14, Barbados = 0x15, Belarus = 0x16, Belgium = 0x17,
        Belize = 0x18, Benin = 0x19, Bermuda = 0x1A, Bhutan = 0x1B, Bolivia = 0x1C, BosniaHerzegovina = 0x1D, Botswana = 0x1E, Brazil = 0x1F,
        Brunei = 0x20, Bulgaria = 0x21, BurkinaFaso = 0x22, Burundi = 0x23, Cambodia = 0x24, Cameroon = 0x25, Canada = 0x26, CapeVerde = 0x27,
        CaymanIslands = 0x28, CentralAfricaRepublic = 0x29, Chad = 0x2A, Chile = 0x2B, China = 0x2C, ChristmasIsland = 0x2D, CocosKeelingIslands = 0x2E, Colombia = 0x2F,
        Comoros = 0x30, RepublicOfTheCongo = 0x31, CookIslands = 0x32, CostaRica = 0x33, Cotedlvoire = 0x34, Croatia = 0x35, Cuba = 0x36, Cyprus = 0x37,
        CzechRepublic = 0x38, Denmark = 0x39, Djibouti = 0x3A, Dominica = 0x3B, DominicanRepublic = 0x3C, EastTimor = 0x3D, Ecuador = 0x3E, Egypt = 0x3F,
        ElSalvador = 0x40, EquatorialGuinea = 0x41, Eritrea = 0x42, Estonia = 0x43, Ethiopia = 0x44, FalklandIslands = 0x45, FaroeIslands = 0x46, Fiji = 0x47,
        Finland = 0x48, France = 0x49, FrenchPolynesia = 0x4A, Gabon = 0x4B, Gambia = 0x4C, Georgia = 0x4D, Germany = 0x4E, Ghana = 0x4F,
        Gibraltar = 0x50, Greece = 0x51, Greenland = 0x52, Grenada = 0x53, Guam = 0x54, Guatemala = 0x55, Guernsey = 0x56, Guinea = 0x57,
        GuineaBissau = 0x58, Guyana = 0x59, Haiti = 0x5A, Honduras = 0x5B, HongKong = 0x5C, Hungary = 0x5D, Iceland = 0x5E, India = 0x5F,
        Indonesia = 0x60, Iran = 0x61, Iraq = 0x62, Ireland = 0x63, IsleofMan = 0x64, Israel = 0x65, Italy = 0x66, Jamaica = 0x67,
        Japan = 0x68, Jersey = 0x69, Jordan = 0x6A, Kazakhstan = 0x6B, Kenya = 0x6C, Kiribati = 0x6D, KoreaNorth = 0x6E, KoreaSouth = 0x6F,
        /// <summary>
        /// BouvetIsland = 0x70 (112) sits between KoreaSouth 0x6F and Kuwait 0x71 because numbers
        /// follow position, not spelling. It matches BV = 112 in CountryISOCode.
        /// </summary>
        BouvetIsland = 0x70, Kuwait = 0x71, Kyrgyzstan = 0x72, Laos = 0x73, Latvia = 0x74, Lebanon = 0x75, Lesotho = 0x76, Liberia = 0x77,
        Libya = 0x78, Liechtenstein = 0x79, Lithuania = 0x7A, Luxembourg = 0x7B, Macao = 0x7C, Macedonia = 0x7D, Madagascar = 0x7E, Malawi = 0x7F,
        Malaysia = 0x80, Maldives = 0x81, Mali = 0x82, Malta = 0x83, MarshallIslands = 0x84, Mauritania = 0x85, Mauritius = 0x86, Mayotte = 0x87,
        Mexico = 0x88, Micronesia = 0x89, Moldova = 0x8A, Monaco = 0x8B, Mongolia = 0x8C, Montenegro = 0x8D, Montserrat = 0x8E, Morocco = 0x8F,
        /// <summary>
        /// Curaçao = 0x92 (146) uses a non-ASCII letter in its identifier, which C# accepts.
        /// ToString returns the name with the ç, while its CountryISOCode partner is CW = 146.
        /// </summary>
        Mozambique = 0x90, Myanmar = 0x91, Curaçao = 0x92, Namibia = 0x93, Nauru = 0x94, Nepal = 0x95, Netherlands = 0x96, NewCaledonia = 0x97,
        /// <summary>
        /// NeutralZone = 0x9E (158) pairs with NT = 158, whose display string is "Northern Neutral
        /// Zone". Names differ between the enums even where numbers agree.
        /// </summary>
        NewZealand = 0x98, Nicaragua = 0x99, Niger = 0x9A, Nigeria = 0x9B, Niue = 0x9C, NorfolkIsland = 0x9D, NeutralZone = 0x9E, NorthernMarianaIslands = 0x9F,
        Norway = 0xA0, Oman = 0xA1, Pakistan = 0xA2, Palau = 0xA3, Palestine = 0xA4, Panama = 0xA5, PapuaNewGuinea = 0xA6, Paraguay = 0xA7,
        Peru = 0xA8, Philippines = 0xA9, PitcaimIslands = 0xAA, Poland = 0xAB, Portugal = 0xAC, PuertoRico = 0xAD, Qatar = 0xAE, Romania = 0xAF,
        Russia = 0xB0, Rwanda = 0xB1, SouthGeorgiaIslands = 0xB2, BritishIndianOceanTerritory = 0xB3, SaintHelena = 0xB4, SaintKittsAndNevis = 0xB5, SaintLucia = 0xB6, FrenchGuiana = 0xB7,
        SaintPierreAndMiquelon = 0xB8, SaintVincentAndGrenadines = 0xB9, Samoa = 0xBA, SanMarino = 0xBB, SaoTomeAndPrincipe = 0xBC, SaudiArabia = 0xBD, Senegal = 0xBE, Serbia = 0xBF,
        Seychelles = 0xC0, SierraLeone = 0xC1, Singapore = 0xC2, Slovakia = 0xC3, Slovenia = 0xC4, SolomonIslands = 0xC5, Somalia = 0xC6, FrenchSouthernTerritories = 0xC7,
        /// <summary>
        /// Eswatini = 0xCF (207) pairs with SZ = 207, whose display string is "Swaziland". Matching
        /// the two enums by name would miss this pair; matching by number finds it.
        /// </summary>
        SouthAfrica = 0xC8, HeardAndMcDonaldIslands = 0xC9, Spain = 0xCA, SriLanka = 0xCB, Sudan = 0xCC, Suriname = 0xCD, Svalbard = 0xCE, Eswatini = 0xCF,
        Sweden = 0xD0, Switzerland = 0xD1, Syria = 0xD2, Tajikistan = 0xD3, Tanzania = 0xD4, Thailand = 0xD5, Togo = 0xD6, Tokelau = 0xD7,
        /// <summary>
        /// Türkiye = 0xDD (221) is spelled with a diaeresis, while the TR display string is
        /// "Turkiye". Enum.Parse compares names exactly, so "Turkiye" does not parse to this
        /// member.
        /// </summary>
        Tonga = 0xD8, WallisFutunaIslands = 0xD9, TrinidadAndTobago = 0xDA, WesternSahara = 0xDB, Tunisia = 0xDC, Türkiye = 0xDD, Turkmenistan = 0xDE, TurksAndCaicosIslands = 0xDF,
        Tuvalu = 0xE0, Uganda = 0xE1, Ukraine = 0xE2, UnitedArabEmirates = 0xE3, UnitedKingdom = 0xE4, UnitedStates = 0xE5, Uruguay = 0xE6, Uzbekistan = 0xE7,
        Vanuatu = 0xE8, VaticanCity = 0xE9, Venezuela = 0xEA, Vietnam = 0xEB, VirginIslands = 0xEC, Yemen = 0xED, Zambia = 0xEE, Zimbabwe = 0xEF,
        /// <summary>
        /// Taiwan = 0xF0 onward continue after Zimbabwe 0xEF rather than in alphabetical place.
        /// Réunion, like Curaçao, carries an accented letter in the identifier.
        /// </summary>
        Taiwan = 0xF0, CaribbeanNetherlands = 0xF1, Kosovo = 0xF2, SouthSudan = 0xF3, DemocraticRepublicOfTheCongo = 0xF4, Réunion = 0xF5,
        /// <summary>
        /// Guadeloupe = 0xF8 is the highest value. Since the type is byte, only 0xF9–0xFF (seven
        /// values) remain for further members.
        /// </summary>
        Martinique = 0xF6, NorthernIreland = 0xF7, Guadeloupe = 0xF8
    }
    

    /// <summary>
    /// Int-based. AQ = 1 is the only explicit initializer, so no member has value 0:
    /// default(CountryISOCode) names no country, and Enum.IsDefined returns false for it. Each
    /// member carries a StringAttribute with a display name and a two-letter code, and an
    /// IntegerAttribute with a literal number.
    /// </summary>
    public enum CountryISOCode : int
    {
        /// <summary>
        /// AF then becomes 2, AX 3 and so on by position. The IntegerAttribute literals restate
        /// those numbers: AQ 1, AF 2. Inserting a member in the middle shifts every later implicit
        /// value by one, while the literals stay put and no longer match.
        /// </summary>
        [StringAttribute("Antarctica", "AQ")]
        [IntegerAttribute(1)]
        AQ = 1,

        [StringAttribute("Afghanistan", "AF")]
        [IntegerAttribute(2)]
        AF,

        [StringAttribute("Aland Islands", "AX")]
        [IntegerAttribute(3)]
        AX,

        [StringAttribute("Albania", "AL")]
        [IntegerAttribute(4)]
        AL,

        [StringAttribute("Algeria", "DZ")]
        [IntegerAttribute(5)]
        DZ,

        /// <summary>
        /// AS is a legal identifier because C# keywords are lowercase; the same holds for DO, IS
        /// and IN further down.
        /// </summary>
        [StringAttribute("American Samoa", "AS")]
        [IntegerAttribute(6)]
        AS,

        [StringAttribute("Andorra", "AD")]
        [IntegerAttribute(7)]
        AD,

        [StringAttribute("Angola", "AO")]
        [IntegerAttribute(8)]
        AO,

        [StringAttribute("Anguilla", "AI")]
        [IntegerAttribute(9)]
        AI,

        [StringAttribute("Antigua and Barbuda", "AG")]
        [IntegerAttribute(10)]
        AG,

        [StringAttribute("Argentina", "AR")]
        [IntegerAttribute(11)]
        AR,

        [StringAttribute("Armenia", "AM")]
        [IntegerAttribute(12)]
        AM,

        [StringAttribute("Aruba", "AW")]
        [IntegerAttribute(13)]
        AW,

        [StringAttribute("Ascension Island", "AC")]
        [IntegerAttribute(14)]
        AC,

        [StringAttribute("Australia", "AU")]
        [IntegerAttribute(15)]
        AU,

        [StringAttribute("Austria", "AT")]
        [IntegerAttribute(16)]
        AT,

        [StringAttribute("Azerbaijan", "AZ")]
        [IntegerAttribute(17)]
        AZ,

        [StringAttribute("Bahamas", "BS")]
        [IntegerAttribute(18)]
        BS,

        [StringAttribute("Bahrain", "BH")]
        [IntegerAttribute(19)]
        BH,

        [StringAttribute("Bangladesh", "BD")]
        [IntegerAttribute(20)]
        BD,

        [StringAttribute("Barbados", "BB")]
        [IntegerAttribute(21)]
        BB,

        [StringAttribute("Belarus", "BY")]
        [IntegerAttribute(22)]
        BY,

        [StringAttribute("Belgium", "BE")]
        [IntegerAttribute(23)]
        BE,

        [StringAttribute("Belize", "BZ")]
        [IntegerAttribute(24)]
        BZ,

        [StringAttribute("Benin", "BJ")]
        [IntegerAttribute(25)]
        BJ,

        [StringAttribute("Bermuda", "BM")]
        [IntegerAttribute(26)]
        BM,

        [StringAttribute("Bhutan", "BT")]
        [IntegerAttribute(27)]
        BT,

        /// <summary>
        /// Display strings may hold commas and parentheses, as here and in "Cocos (Keeling)
        /// Islands". They are free text, not single tokens.
        /// </summary>
        [StringAttribute("Bolivia, Plurinational State of", "BO")]
        [IntegerAttribute(28)]
        BO,

        [StringAttribute("Bosnia and Herzegovina", "BA")]
        [IntegerAttribute(29)]
        BA,

        [StringAttribute("Botswana", "BW")]
        [IntegerAttribute(30)]
        BW,

        [StringAttribute("Brazil", "BR")]
        [IntegerAttribute(31)]
        BR,

        [StringAttribute("Brunei Darussalam", "BN")]
        [IntegerAttribute(32)]
        BN,

        [StringAttribute("Bulgaria", "BG")]
        [IntegerAttribute(33)]
        BG,

        [StringAttribute("Burkina Faso", "BF")]
        [IntegerAttribute(34)]
        BF,

        [StringAttribute("Burundi", "BI")]
        [IntegerAttribute(35)]
        BI,

        [StringAttribute("Cambodia", "KH")]
        [IntegerAttribute(36)]
        KH,

        [StringAttribute("Cameroon", "CM")]
        [IntegerAttribute(37)]
        CM,

        [StringAttribute("Canada", "CA")]
        [IntegerAttribute(38)]
        CA,

        [StringAttribute("Cabo Verde", "CV")]
        [IntegerAttribute(39)]
        CV,

        [StringAttribute("Cayman Islands", "KY")]
        [IntegerAttribute(40)]
        KY,

        [StringAttribute("Central African Republic", "CF")]
        [IntegerAttribute(41)]
        CF,

        [StringAttribute("Chad", "TD")]
        [IntegerAttribute(42)]
        TD,

        [StringAttribute("Chile", "CL")]
        [IntegerAttribute(43)]
        CL,

        [StringAttribute("China", "CN")]
        [IntegerAttribute(44)]
        CN,

        [StringAttribute("Christmas Island", "CX")]
        [IntegerAttribute(45)]
        CX,

        [StringAttribute("Cocos (Keeling) Islands", "CC")]
        [IntegerAttribute(46)]
        CC,

        [StringAttribute("Colombia", "CO")]
        [IntegerAttribute(47)]
        CO,

        [StringAttribute("Comoros", "KM")]
        [IntegerAttribute(48)]
        KM,

        [StringAttribute("Congo", "CG")]
        [IntegerAttribute(49)]
        CG,

        [StringAttribute("Cook Islands", "CK")]
        [IntegerAttribute(50)]
        CK,

        [StringAttribute("Costa Rica", "CR")]
        [IntegerAttribute(51)]
        CR,

        [StringAttribute("Côte d'Ivoire", "CI")]
        [IntegerAttribute(52)]
        CI,

        [StringAttribute("Croatia", "HR")]
        [IntegerAttribute(53)]
        HR,

        [StringAttribute("Cuba", "CU")]
        [IntegerAttribute(54)]
        CU,

        [StringAttribute("Cyprus", "CY")]
        [IntegerAttribute(55)]
        CY,

        [StringAttribute("Czech Republic", "CZ")]
        [IntegerAttribute(56)]
        CZ,

        [StringAttribute("Denmark", "DK")]
        [IntegerAttribute(57)]
        DK,

        [StringAttribute("Djibouti", "DJ")]
        [IntegerAttribute(58)]
        DJ,

        [StringAttribute("Dominica", "DM")]
        [IntegerAttribute(59)]
        DM,

        [StringAttribute("Dominican Republic", "DO")]
        [IntegerAttribute(60)]
        DO,

        /// <summary>
        /// TP = 61 matches CountryCode.EastTimor = 0x3D = 61.
        /// </summary>
        [StringAttribute("East Timor", "TP")]
        [IntegerAttribute(61)]
        TP,

        [StringAttribute("Ecuador", "EC")]
        [IntegerAttribute(62)]
        EC,

        [StringAttribute("Egypt", "EG")]
        [IntegerAttribute(63)]
        EG,

        [StringAttribute("El Salvador", "SV")]
        [IntegerAttribute(64)]
        SV,

        [StringAttribute("Equatorial Guinea", "GQ")]
        [IntegerAttribute(65)]
        GQ,

        [StringAttribute("Eritrea", "ER")]
        [IntegerAttribute(66)]
        ER,

        [StringAttribute("Estonia", "EE")]
        [IntegerAttribute(67)]
        EE,

        [StringAttribute("Ethiopia", "ET")]
        [IntegerAttribute(68)]
        ET,

        [StringAttribute("Falkland Islands (Malvinas)", "FK")]
        [IntegerAttribute(69)]
        FK,

        [StringAttribute("Faroe Islands", "FO")]
        [IntegerAttribute(70)]
        FO,

        [StringAttribute("Fiji", "FJ")]
        [IntegerAttribute(71)]
        FJ,

        [StringAttribute("Finland", "FI")]
        [IntegerAttribute(72)]
        FI,

        [StringAttribute("France", "FR")]
        [IntegerAttribute(73)]
        FR,

        [StringAttribute("French Polynesia", "PF")]
        [IntegerAttribute(74)]
        PF,

        [StringAttribute("Gabon", "GA")]
        [IntegerAttribute(75)]
        GA,

        [StringAttribute("Gambia", "GM")]
        [IntegerAttribute(76)]
        GM,

        [StringAttribute("Georgia", "GE")]
        [IntegerAttribute(77)]
        GE,

        [StringAttribute("Germany", "DE")]
        [IntegerAttribute(78)]
        DE,

        [StringAttribute("Ghana", "GH")]
        [IntegerAttribute(79)]
        GH,

        [StringAttribute("Gibraltar", "GI")]
        [IntegerAttribute(80)]
        GI,

        [StringAttribute("Greece", "GR")]
        [IntegerAttribute(81)]
        GR,

        [StringAttribute("Greenland", "GL")]
        [IntegerAttribute(82)]
        GL,

        [StringAttribute("Grenada", "GD")]
        [IntegerAttribute(83)]
        GD,

        [StringAttribute("Guam", "GU")]
        [IntegerAttribute(84)]
        GU,

        [StringAttribute("Guatemala", "GT")]
        [IntegerAttribute(85)]
        GT,

        [StringAttribute("Guernsey", "GG")]
        [IntegerAttribute(86)]
        GG,

        [StringAttribute("Guinea", "GN")]
        [IntegerAttribute(87)]
        GN,

        [StringAttribute("Guinea-Bissau", "GW")]
        [IntegerAttribute(88)]
        GW,

        [StringAttribute("Guyana", "GY")]
        [IntegerAttribute(89)]
        GY,

        [StringAttribute("Haiti", "HT")]
        [IntegerAttribute(90)]
        HT,

        [StringAttribute("Honduras", "HN")]
        [IntegerAttribute(91)]
        HN,

        [StringAttribute("Hong Kong", "HK")]
        [IntegerAttribute(92)]
        HK,

        [StringAttribute("Hungary", "HU")]
        [IntegerAttribute(93)]
        HU,

        [StringAttribute("Iceland", "IS")]
        [IntegerAttribute(94)]
        IS,

        [StringAttribute("India", "IN")]
        [IntegerAttribute(95)]
        IN,

        [StringAttribute("Indonesia", "ID")]
        [IntegerAttribute(96)]
        ID,

        [StringAttribute("Iran, Islamic Republic of", "IR")]
        [IntegerAttribute(97)]
        IR,

        [StringAttribute("Iraq", "IQ")]
        [IntegerAttribute(98)]
        IQ,

        [StringAttribute("Ireland", "IE")]
        [IntegerAttribute(99)]
        IE,

        [StringAttribute("Isle of Man", "IM")]
        [IntegerAttribute(100)]
        IM,

        [StringAttribute("Israel", "IL")]
        [IntegerAttribute(101)]
        IL,

        [StringAttribute("Italy", "IT")]
        [IntegerAttribute(102)]
        IT,

        [StringAttribute("Jamaica", "JM")]
        [IntegerAttribute(103)]
        JM,

        [StringAttribute("Japan", "JP")]
        [IntegerAttribute(104)]
        JP,

        [StringAttribute("Jersey", "JE")]
        [IntegerAttribute(105)]
        JE,

        [StringAttribute("Jordan", "JO")]
        [IntegerAttribute(106)]
        JO,

        [StringAttribute("Kazakhstan", "KZ")]
        [IntegerAttribute(107)]
        KZ,

        [StringAttribute("Kenya", "KE")]
        [IntegerAttribute(108)]
        KE,

        [StringAttribute("Kiribati", "KI")]
        [IntegerAttribute(109)]
        KI,

        [StringAttribute("Korea, Democratic People's Republic of", "KP")]
        [IntegerAttribute(110)]
        KP,

        [StringAttribute("Korea, Republic of", "KR")]
        [IntegerAttribute(111)]
        KR,

        /// <summary>
        /// BV = 112 stands among the K entries (KR 111, KW 113) to keep the same position as
        /// CountryCode.BouvetIsland.
        /// </summary>
        [StringAttribute("Bouvet Island", "BV")]
        [IntegerAttribute(112)]
        BV,

        [StringAttribute("Kuwait", "KW")]
        [IntegerAttribute(113)]
        KW,

        [StringAttribute("Kyrgyzstan", "KG")]
        [IntegerAttribute(114)]
        KG,

        [StringAttribute("Lao People's Democratic Republic", "LA")]
        [IntegerAttribute(115)]
        LA,

        [StringAttribute("Latvia", "LV")]
        [IntegerAttribute(116)]
        LV,

        [StringAttribute("Lebanon", "LB")]
        [IntegerAttribute(117)]
        LB,

        [StringAttribute("Lesotho", "LS")]
        [IntegerAttribute(118)]
        LS,

        [StringAttribute("Liberia", "LR")]
        [IntegerAttribute(119)]
        LR,

        [StringAttribute("Libya", "LY")]
        [IntegerAttribute(120)]
        LY,

        [StringAttribute("Liechtenstein", "LI")]
        [IntegerAttribute(121)]
        LI,

        [StringAttribute("Lithuania", "LT")]
        [IntegerAttribute(122)]
        LT,

        [StringAttribute("Luxembourg", "LU")]
        [IntegerAttribute(123)]
        LU,

        [StringAttribute("Macao", "MO")]
        [IntegerAttribute(124)]
        MO,

        [StringAttribute("Macedonia, Republic of", "MK")]
        [IntegerAttribute(125)]
        MK,

        [StringAttribute("Madagascar", "MG")]
        [IntegerAttribute(126)]
        MG,

        [StringAttribute("Malawi", "MW")]
        [IntegerAttribute(127)]
        MW,

        [StringAttribute("Malaysia", "MY")]
        [IntegerAttribute(128)]
        MY,

        [StringAttribute("Maldives", "MV")]
        [IntegerAttribute(129)]
        MV,

        [StringAttribute("Mali", "ML")]
        [IntegerAttribute(130)]
        ML,

        [StringAttribute("Malta", "MT")]
        [IntegerAttribute(131)]
        MT,

        [StringAttribute("Marshall Islands", "MH")]
        [IntegerAttribute(132)]
        MH,

        [StringAttribute("Mauritania", "MR")]
        [IntegerAttribute(133)]
        MR,

        [StringAttribute("Mauritius", "MU")]
        [IntegerAttribute(134)]
        MU,

        [StringAttribute("Mayotte", "YT")]
        [IntegerAttribute(135)]
        YT,

        [StringAttribute("Mexico", "MX")]
        [IntegerAttribute(136)]
        MX,

        [StringAttribute("Micronesia, Federated States of", "FM")]
        [IntegerAttribute(137)]
        FM,

        [StringAttribute("Moldova, Republic of", "MD")]
        [IntegerAttribute(138)]
        MD,

        [StringAttribute("Monaco", "MC")]
        [IntegerAttribute(139)]
        MC,

        [StringAttribute("Mongolia", "MN")]
        [IntegerAttribute(140)]
        MN,

        [StringAttribute("Montenegro", "ME")]
        [IntegerAttribute(141)]
        ME,

        [StringAttribute("Montserrat", "MS")]
        [IntegerAttribute(142)]
        MS,

        [StringAttribute("Morocco", "MA")]
        [IntegerAttribute(143)]
        MA,

        [StringAttribute("Mozambique", "MZ")]
        [IntegerAttribute(144)]
        MZ,

        [StringAttribute("Myanmar", "MM")]
        [IntegerAttribute(145)]
        MM,

        /// <summary>
        /// CW = 146 sits between MM 145 and NA 147, the same slot Curaçao holds in CountryCode.
        /// </summary>
        [StringAttribute("Curaçao", "CW")]
        [IntegerAttribute(146)]
        CW,

        [StringAttribute("Namibia", "NA")]
        [IntegerAttribute(147)]
        NA,

        [StringAttribute("Nauru", "NR")]
        [IntegerAttribute(148)]
        NR,

        [StringAttribute("Nepal", "NP")]
        [IntegerAttribute(149)]
        NP,

        [StringAttribute("Netherlands", "NL")]
        [IntegerAttribute(150)]
        NL,

        [StringAttribute("New Caledonia", "NC")]
        [IntegerAttribute(151)]
        NC,

        [StringAttribute("New Zealand", "NZ")]
        [IntegerAttribute(152)]
        NZ,

        [StringAttribute("Nicaragua", "NI")]
        [IntegerAttribute(153)]
        NI,

        [StringAttribute("Niger", "NE")]
        [IntegerAttribute(154)]
        NE,

        [StringAttribute("Nigeria", "NG")]
        [IntegerAttribute(155)]
        NG,

        [StringAttribute("Niue", "NU")]
        [IntegerAttribute(156)]
        NU,

        [StringAttribute("Norfolk Island", "NF")]
        [IntegerAttribute(157)]
        NF,

        /// <summary>
        /// NT = 158 keeps NeutralZone's slot. The two-letter member name, not the display string,
        /// is what ToString returns.
        /// </summary>
        [StringAttribute("Northern Neutral Zone", "NT")]
        [IntegerAttribute(158)]
        NT,

        [StringAttribute("Northern Mariana Islands", "MP")]
        [IntegerAttribute(159)]
        MP,

        [StringAttribute("Norway", "NO")]
        [IntegerAttribute(160)]
        NO,

        [StringAttribute("Oman", "OM")]
        [IntegerAttribute(161)]
        OM,

        [StringAttribute("Pakistan", "PK")]
        [IntegerAttribute(162)]
        PK,

        [StringAttribute("Palau", "PW")]
        [IntegerAttribute(163)]
        PW,

        [StringAttribute("Palestine, State of", "PS")]
        [IntegerAttribute(164)]
        PS,

        [StringAttribute("Panama", "PA")]
        [IntegerAttribute(165)]
        PA,

        [StringAttribute("Papua New Guinea", "PG")]
        [IntegerAttribute(166)]
        PG,

        [StringAttribute("Paraguay", "PY")]
        [IntegerAttribute(167)]
        PY,

        [StringAttribute("Peru", "PE")]
        [IntegerAttribute(168)]
        PE,

        [StringAttribute("Philippines", "PH")]
        [IntegerAttribute(169)]
        PH,

        [StringAttribute("Pitcairn", "PN")]
        [IntegerAttribute(170)]
        PN,

        [StringAttribute("Poland", "PL")]
        [IntegerAttribute(171)]
        PL,

        [StringAttribute("Portugal", "PT")]
        [IntegerAttribute(172)]
        PT,

        [StringAttribute("Puerto Rico", "PR")]
        [IntegerAttribute(173)]
        PR,

        [StringAttribute("Qatar", "QA")]
        [IntegerAttribute(174)]
        QA,

        [StringAttribute("Romania", "RO")]
        [IntegerAttribute(175)]
        RO,

        [StringAttribute("Russian Federation", "RU")]
        [IntegerAttribute(176)]
        RU,

        [StringAttribute("Rwanda", "RW")]
        [IntegerAttribute(177)]
        RW,

        /// <summary>
        /// GS = 178 and IO = 179 sit inside the R–S block, matching CountryCode.SouthGeorgiaIslands
        /// 0xB2 and BritishIndianOceanTerritory 0xB3.
        /// </summary>
        [StringAttribute("South Georgia and the South Sandwich Islands", "GS")]
        [IntegerAttribute(178)]
        GS,

        [StringAttribute("British Indian Ocean Territory", "IO")]
        [IntegerAttribute(179)]
        IO,

        [StringAttribute("Saint Helena, Ascension and Tristan da Cunha", "SH")]
        [IntegerAttribute(180)]
        SH,

        [StringAttribute("Saint Kitts and Nevis", "KN")]
        [IntegerAttribute(181)]
        KN,

        [StringAttribute("Saint Lucia", "LC")]
        [IntegerAttribute(182)]
        LC,

        [StringAttribute("French Guiana", "GF")]
        [IntegerAttribute(183)]
        GF,

        [StringAttribute("Saint Pierre and Miquelon", "PM")]
        [IntegerAttribute(184)]
        PM,

        [StringAttribute("Saint Vincent and the Grenadines", "VC")]
        [IntegerAttribute(185)]
        VC,

        [StringAttribute("Samoa", "WS")]
        [IntegerAttribute(186)]
        WS,

        [StringAttribute("San Marino", "SM")]
        [IntegerAttribute(187)]
        SM,

        [StringAttribute("Sao Tome and Principe", "ST")]
        [IntegerAttribute(188)]
        ST,

        [StringAttribute("Saudi Arabia", "SA")]
        [IntegerAttribute(189)]
        SA,

        [StringAttribute("Senegal", "SN")]
        [IntegerAttribute(190)]
        SN,

        [StringAttribute("Serbia", "RS")]
        [IntegerAttribute(191)]
        RS,

        [StringAttribute("Seychelles", "SC")]
        [IntegerAttribute(192)]
        SC,

        [StringAttribute("Sierra Leone", "SL")]
        [IntegerAttribute(193)]
        SL,

        [StringAttribute("Singapore", "SG")]
        [IntegerAttribute(194)]
        SG,

        [StringAttribute("Slovakia", "SK")]
        [IntegerAttribute(195)]
        SK,

        [StringAttribute("Slovenia", "SI")]
        [IntegerAttribute(196)]
        SI,

        [StringAttribute("Solomon Islands", "SB")]
        [IntegerAttribute(197)]
        SB,

        [StringAttribute("Somalia", "SO")]
        [IntegerAttribute(198)]
        SO,

        [StringAttribute("French Southern Territories", "TF")]
        [IntegerAttribute(199)]
        TF,

        [StringAttribute("South Africa", "ZA")]
        [IntegerAttribute(200)]
        ZA,

        [StringAttribute("Heard Island and McDonald Islands", "HM")]
        [IntegerAttribute(201)]
        HM,

        [StringAttribute("Spain", "ES")]
        [IntegerAttribute(202)]
        ES,

        [StringAttribute("Sri Lanka", "LK")]
        [IntegerAttribute(203)]
        LK,

        [StringAttribute("Sudan", "SD")]
        [IntegerAttribute(204)]
        SD,

        [StringAttribute("Suriname", "SR")]
        [IntegerAttribute(205)]
        SR,

        [StringAttribute("Svalbard and Jan Mayen", "SJ")]
        [IntegerAttribute(206)]
        SJ,

        /// <summary>
        /// SZ displays "Swaziland" while the CountryCode member at 0xCF = 207 is named Eswatini.
        /// </summary>
        [StringAttribute("Swaziland", "SZ")]
        [IntegerAttribute(207)]
        SZ,

        [StringAttribute("Sweden", "SE")]
        [IntegerAttribute(208)]
        SE,

        [StringAttribute("Switzerland", "CH")]
        [IntegerAttribute(209)]
        CH,

        [StringAttribute("Syrian Arab Republic", "SY")]
        [IntegerAttribute(210)]
        SY,

        [StringAttribute("Tajikistan", "TJ")]
        [IntegerAttribute(211)]
        TJ,

        [StringAttribute("Tanzania, United Republic of", "TZ")]
        [IntegerAttribute(212)]
        TZ,

        [StringAttribute("Thailand", "TH")]
        [IntegerAttribute(213)]
        TH,

        [StringAttribute("Togo", "TG")]
        [IntegerAttribute(214)]
        TG,

        [StringAttribute("Tokelau", "TK")]
        [IntegerAttribute(215)]
        TK,

        [StringAttribute("Tonga", "TO")]
        [IntegerAttribute(216)]
        TO,

        [StringAttribute("Wallis and Futuna", "WF")]
        [IntegerAttribute(217)]
        WF,

        [StringAttribute("Trinidad and Tobago", "TT")]
        [IntegerAttribute(218)]
        TT,

        [StringAttribute("Western Sahara", "EH")]
        [IntegerAttribute(219)]
        EH,

        [StringAttribute("Tunisia", "TN")]
        [IntegerAttribute(220)]
        TN,

        [StringAttribute("Turkiye", "TR")]
        [IntegerAttribute(221)]
        TR,

        [StringAttribute("Turkmenistan", "TM")]
        [IntegerAttribute(222)]
        TM,

        [StringAttribute("Turks and Caicos Islands", "TC")]
        [IntegerAttribute(223)]
        TC,

        [StringAttribute("Tuvalu", "TV")]
        [IntegerAttribute(224)]
        TV,

        [StringAttribute("Uganda", "UG")]
        [IntegerAttribute(225)]
        UG,

        [StringAttribute("Ukraine", "UA")]
        [IntegerAttribute(226)]
        UA,

        [StringAttribute("United Arab Emirates", "AE")]
        [IntegerAttribute(227)]
        AE,

        [StringAttribute("United Kingdom", "GB")]
        [IntegerAttribute(228)]
        GB,

        [StringAttribute("United States", "US")]
        [IntegerAttribute(229)]
        US,

        [StringAttribute("Uruguay", "UY")]
        [IntegerAttribute(230)]
        UY,

        [StringAttribute("Uzbekistan", "UZ")]
        [IntegerAttribute(231)]
        UZ,

        [StringAttribute("Vanuatu", "VU")]
        [IntegerAttribute(232)]
        VU,

        [StringAttribute("Vatican City State", "VA")]
        [IntegerAttribute(233)]
        VA,

        [StringAttribute("Venezuela, Bolivarian Republic of", "VE")]
        [IntegerAttribute(234)]
        VE,

        [StringAttribute("Viet Nam", "VN")]
        [IntegerAttribute(235)]
        VN,

        [StringAttribute("Virgin Islands, British", "VG")]
        [IntegerAttribute(236)]
        VG,

        [StringAttribute("Yemen", "YE")]
        [IntegerAttribute(237)]
        YE,

        [StringAttribute("Zambia", "ZM")]
        [IntegerAttribute(238)]
        ZM,

        [StringAttribute("Zimbabwe", "ZW")]
        [IntegerAttribute(239)]
        ZW,

        /// <summary>
        /// TW = 240 through GLP = 248 follow ZW = 239, mirroring the CountryCode tail from Taiwan
        /// 0xF0 to Guadeloupe 0xF8.
        /// </summary>
        [StringAttribute("Taiwan", "TW")]
        [IntegerAttribute(240)]
        TW,

        [StringAttribute("Bonaire, Sint Eustatius and Saba", "BQ")]
        [IntegerAttribute(241)]
        BQ,

        [StringAttribute("Kosovo", "XK")]
        [IntegerAttribute(242)]
        XK,

        [StringAttribute("South Sudan", "SS")]
        [IntegerAttribute(243)]
        SS,

        [StringAttribute("Democratic Republic of the Congo", "CD")]
        [IntegerAttribute(244)]
        CD,

        [StringAttribute("Reunion", "RE")]
        [IntegerAttribute(245)]
        RE,

        [StringAttribute("Martinique", "MQ")]
        [IntegerAttribute(246)]
        MQ,

        [StringAttribute("Northern Ireland", "XI")]
        [IntegerAttribute(247)]
        XI,

        /// <summary>
        /// The member name GLP has three letters, while its StringAttribute code is "GP". ToString
        /// yields "GLP", so lookups by member name and by attribute code give different text for
        /// this entry. Its implicit value is 248, the same as the IntegerAttribute.
        /// </summary>
        [StringAttribute("Guadeloupe", "GP")]
        [IntegerAttribute(248)]
        GLP
    }

    /// <summary>
    /// Byte-based, with XXX = 0 as the default. Every other member has an explicit value from 1 to
    /// 195, leaving 196–255 (60 values) before the byte range runs out.
    /// </summary>
    public enum Currencies : byte
    {
        XXX = 0,
        /// <summary>
        /// The first block, USD 1 to SAR 27, comes before the mostly alphabetical list that starts
        /// at AFA 28. Numeric order is therefore not code order, and the numbers are not ISO 4217
        /// numeric codes: USD is 1 here.
        /// </summary>
        USD = 1,EUR = 2,GBP = 3,CHF = 4,JPY = 5,CAD = 6,AUD = 7,NZD = 8,DKK = 9,SEK = 10,NOK = 11,SGD = 12,
        RUB = 13,TRY = 14 ,HKD = 15,ZAR = 16 ,MXN = 17 ,CZK = 18,HUF = 19 ,PLN = 20,ISK = 21,AED = 22 ,CNY = 23,INR = 24,BRL = 25,ILS = 26 ,SAR = 27,
        /// <summary>
        /// AFA 28 to ZWD 164 run roughly alphabetically. BAM 165 and EGP 166 are appended after ZWD
        /// rather than placed by letter.
        /// </summary>
        AFA = 28,ALL = 29,AMD = 30,ANG = 31,AOK = 32,AON = 33,AOR = 34,ARS = 35,AWF = 36,AWG = 37,AZN = 38,BAD = 39,BBD = 40,BDT = 41,BGN = 42,BHD = 43,
        BIF = 44,BMD = 45,BND = 46,BOB = 47,BPS = 48,BSD = 49,BTN = 50,BTR = 51,BWP = 52,BYR = 53,BZD = 54,CDF = 55,CFP = 56,CLP = 57,COP = 58,CRC = 59,
        CVE = 60,DOP = 61,DZD = 62,ECS = 63,ERN = 64,ETB = 65,FJD = 66,FKP = 67,GEL = 68,GHC = 69,GMD = 70,GNF = 71,GTQ = 72,GWP = 73,GYD = 74,HNL = 75,
        HRK = 76,HTG = 77,IDR = 78,IQD = 79,IRR = 80,JMD = 81,JOD = 82,KES = 83,KGS = 84,KHR = 85,KMF = 86,KPW = 87,KRW = 88,KTS = 89,KWD = 90,KYD = 91,
        KYS = 92, KZT = 93,LAK = 94,LBP = 95,LKR = 96,LRD = 97,LSL = 98,LYD = 99,MAD = 100,MDL = 101,MGF = 102,MKD = 103,MMK = 104,MNT = 105,MOP = 106,MRO = 107,
        MUR = 108, MVR = 109,MWK = 110,MXV = 111,MYR = 112,MZM = 113,NAD = 114,NGN = 115,NIO = 116,NPR = 117,OMR = 118,PEN = 119,PGK = 120,PHP = 121,PKR = 122,
        PYG = 123, QAR = 124,RON = 125,RSD = 126,RWF = 127,SBD = 128,SCR = 129,SDD = 130,SHP = 131,SIT = 132,SLL = 133,SOS = 134,SRD = 135,STD = 136,SVC = 137,
        SYP = 138,SZL = 139,THB = 140,TJR = 141,TMM = 142,TND = 143,TOP = 144,TPE = 145,TTD = 146,TWD = 147,TZS = 148,UAH = 149,UGS = 150,UYU = 151,UZS = 152,
        /// <summary>
        /// BTC 167 to LTC 172 extend the sequence past EGP without a gap.
        /// </summary>
        VEB = 153,VND = 154,VUV = 155,WST = 156,XAF = 157,XCD = 158,XOF = 159,XPF = 160,YER = 161,ZMK = 162, ZRN = 163,ZWD = 164,BAM = 165,EGP = 166,BTC = 167,
        /// <summary>
        /// CR1–CR9 take 173–181, then CRA onward continue to CRP 195. There is no letter member
        /// named CRC, since that name already holds 59, and a duplicate name would not compile.
        /// </summary>
        BCH = 168,BTG = 169,ETH = 170,BSV = 171, LTC = 172,CR1=173,CR2=174,CR3=175,CR4=176,CR5=177,CR6=178,CR7=179,CR8=180,CR9=181,CRA=182,CRB=183,CRD=184,CRE=185,CRF=186,
        CRG=187,CRH=188,CRI=189,CRJ=190,CRK=191,CRM=192,CRN=193,CRO=194,CRP=195
    }

    /// <summary>
    /// Numbered by position, so none is 3 and add is 0. A default-initialised CacheUpdateAction is
    /// therefore add, not none.
    /// </summary>
    public enum CacheUpdateAction { add, update, delete, none}
    /// <summary>
    /// Unknown is 0 and so the default; Referred is 8.
    /// </summary>
    public enum ContactFrom { Unknown, Website, Email, Phone, Telemarketing, Seminar, Accountant, UsedBefore, Referred }
    /// <summary>
    /// Implicit values from ReportPreview 0 to Form 6. An unset value reads as ReportPreview.
    /// </summary>
    public enum ControlTypes { ReportPreview, UserDefinedTableControl, ExportControl, ImportControl, ExternalCommand, Plugin, Form }
    /// <summary>
    /// FromSettings = 0 is the default. The others name the order of day, month and year: dmy 1,
    /// ymd 2, mdy 3.
    /// </summary>
    public enum DateFormat : int {FromSettings, dmy, ymd, mdy}    
    /// <summary>
    /// Byte-based and zero-based, so DimensionN has value N − 1. For example, Dimension3 is 2 and
    /// Dimension5 is 4.
    /// </summary>
    public enum DimensionType : byte {Dimension1, Dimension2, Dimension3, Dimension4, Dimension5 }
    
    /// <summary>
    /// Sizes (Small 1, Medium 2, Large 3) share one enum with sectors (Retail 4 through NGO 20).
    /// The enum has no Flags attribute, so one value holds a size or a sector, not both.
    /// </summary>
    public enum CompanyType { Unknown, Small, Medium, Large, Retail, Service, Trading, Logistic, Production, Craftsman, Wholesaler, Transport, Finance, IT,
        Telecom, Hotel, Restaurant, Cultur, Sport, Government, NGO}

    /// <summary>
    /// Unknown is 0 and Other 1; the last member is 24. Underscores in member names come back
    /// unchanged from ToString.
    /// </summary>
    public enum ERPSystem { Unknown, Other, Legacy, C4, C5, Economic, Dinero, Dynamics_NAV, Dynamics_AX, Visma, Sage100, Sage300, Sage, Aspect4, DK, Afas, AGP,
        Exact, King, Logic4, Minox, Oracle_Netsuite, SAP, Snelstart, Unit4}
    /// <summary>
    /// Succes is 0, NoSucces 1, NoRights 2, Exception 3, and so on by position. Because the numbers
    /// come from position only, inserting a name anywhere in the list renumbers every code after
    /// it.
    /// </summary>
    public enum ErrorCodes
    {
        Succes, NoSucces, NoRights, Exception, VersionNoLongerSupported, 
        InvalidVersion, InvalidObject, UserNotLoggedIn, UserIsBlocked, UserOrPasswordIsWrong, UnknownAppIdent,
        CouldNotLoad, CouldNotLoadOriginal, CouldNotSave, CouldNotCreate, LineCountMismatch, RecordNotSelected, CostPriceCannotBeNegative,
        CouldNotFind, SumNotZero, AccountDoesNotExist, AccountIsMissing, AccountIsBlocked, AccountIsNotPostingAccount, DimensionDoesNotExist,
        CostValueAndQtyCannotBothHaveValue, FinancePeriodDoesNotExist, FinancePeriodNotOpen, NumberSerieDoesNotExist, NumberSerieIsBlocked, TransTypeDoesNotExist,
        VatTypeDoesNotExist, VatCodeCannotBeUsedOnThisAccount, SplitAccountHasCircularReference, SplitAccountIsNotPostingAccount, IdDoesNotExist, LoginIdExists,
        DebitAndCreditCannotBothHaveValue, DebtorCreditorCannotHaveVat, KeyIsEmpty, KeyExists, FieldHasinvalidValue, FieldCannotBeBlank, FieldCannotBeChangedToNewValue,NoRightsToDelete,
        NoRightsToUpdate, NoRightsToInsert, CouldNotDeleteRecordThatIsReferred, DimensionIsMandatory, VoucherCannotBeZero, VoucherAllreadyCanceled, AccountHasMandatoryVat, VatOperationNotSpecified,
        PaymentCannotBeEmpty, UserDoesNotExist, DateSumNotZero, TooManyVatCombinations, VatIsNotSalesVat, VatIsNotPurchaseVat, IllegalFiletype, SQLException, PrimaryKeyCannotBeChanged, CouldNotDeleteRecordThatHasTransactions,
        AmountAndAmountCurHasDifferentSign, CurrencyIsSetButAmountHasNoValue, JournalIsBlocked, PurchaseVatCannotBeUsedOnSalesAccount,SalesVatCannotBeUsedOnPurchaceAccount,
        PurchaseVatOprCannotBeUsedOnSalesVat,SalesVatOprCannotBeUsedOnPurchaceVat, WithholdingAccountNotFound, WithholdingRateNotFound, NoCompanyId, FileIsTooBig, AccountIsNotBankAccount,
        BankAccountIsMissing, RecordIsAlreadyDeleted, MonthNotOpen, CompanyIsDeactivated, CannotVoidPrimoTransaction, ProjectIsBlocked, PrCategoryCannotBeBlank, PrCatRevenueAccountNotRevenue,
        PrCatNotRevenueAccountRevenue, NoLinesToUpdate, NoInternetHeading, AppIdentBlocked, NoRightsToRunApp, SlowDown, CannotUpdateRecord, CannotDeleteRecord, SequenceNumberError, ServerIsBusy,
        ToManyCreatesInOneDay, NumberIsUsedBefore, CreditorIsStopped, DebtorIsStopped, ItemIsOnHold, AmountDoesNotMatchEnteredAmount, ProjectCannotBeBlank, CannotCancelVoucher,
        MovementCannotHaveCost, CannotCancelVoucherFromOtherModule, FileDoesNotExist, UnivisorHasSubscription, AccountDoesNotAllowCurrency, ItemHasMandatoryVariant, CreditLimitExceeded,
        CannotUpdateInvoicedRecord, CountryNotSet, SerieBatchDoesNotExist, MandatorySerialBatch, BomNotSpecified, CurrencyCannotBeChanged, CannotChangeToUserWithNoSubscription,
        VoucherSumNotZero, AccountIsReconciled, InvoiceWasUsed, InvoiceNumberMissing, CannotHaveOffsetAccount, CompanyIsPosting, ErrorInJournal, NoSubscription, SubscriptionBlocked,
        RecordTooLarge, NoLinesFound, StorageCannotBeNegative, AccountAndOffsetCannnotBeEqual, FieldMustBeBlank, CompanyDoesNotExist, TooManyCallsOpen, OperatorBlocked, QueryTimeout,
        ContainsLinesDelivered, QtyNotNegative, UserIsNotServerUser, UserIsServerUser, OrderIsDeleted, ExchangeRateError, TooManyArguments, OnlyPositiveNumber, NoExchangeRate, InventoryAccountMisuse,
        CostPriceTooBig, QtyCannotBeZero, EmailLimitExceeded, NoUnitConversionToStock, DimensionIsBlocked, UpdateInBackground, OnlyServiceAllowed, RecursiveBOM, AccountNotDCSummery, NoMoreSQLConnections,
        UserHasNoCompany, UserIdExists, NotAllowedToEditSerieBatch, DateNotSet, IgnoreUpdate, IPAddressNotAllowed, TooManyLoginAttempts, InvalidCategory, TooManyLinesSelected, TooManySerialBatch, JournalIsAlreadyPosted,
        DayIsNotReportedReady, MandatoryItem, NotInvoiceable, EmployeeNoSpecified, NoEmail, CategoryMustBeInvoice, NotApproved, RecordExists, UserNoAccessToCompany, NumberTooBig, ErrorSendingUBL,
        UknownReceiverEndPoint, ReceiverCountryNoUBL, UBLSendOnServerBlocked, UknownSenderId, TransHasNoVat, MissingReceiverEndPoint, NoChange, WillBeRunAtNight, ADNotLoggedIn, TableIsReadonly, CannotRemoveVat,
        BudgetGroupIsMissing, BudgetIsBlocked, ProjectIsMissing, CannotMakeQueryOnNoneIndexFields, WorkspaceIsMissing, RepetitiveCallsIgnored, LoginAuthenticationPending, LinesNeedSameItem, ErrorInDateFormat,
        ReceiverCountryNoPeppol, PeppolNotActive, NoRightToMethod, ToDateTooSmall, ProjectCannotBeChanged, AiiaNotActivated, AutoBankingNotActivated, ContainOpenTransactions, CannotChangeValue, EndDiscountNotAllowed,
        OriginalNotExists, GroupMissing, PackageError, ReconciledCannotBeChanged, WorkspaceIsBlocked, NoAccessToApp, CannotChangeItemType, NotAllowToChange, AiiaUpdateConnection, CannotPostInTwoYears, ModuleNotEnabled,
        DataExportedToDATEV, OnAccountIsDeleted, NoBankConnection, DocumentScannerDisabled, NoPaperflowOrgNumber, NoLicensToUploadVoucher, VatIsBlocked, VatHasBeenReported, TryRemoveVat, DateIsTooOld, NoRightsToModifyField, NoRightsToApprove, NoRightsToSkipCreditMax, eInvoiceNotActivated,
        /// <summary>
        /// Succeeded = Succes makes a second name for value 0. For a value with two names, which
        /// name ToString or Enum.GetName returns is not specified. A member appended after
        /// Succeeded without its own initializer would take Succes + 1 = 1 and collide with
        /// NoSucces.
        /// </summary>
        NetworkError, ReadingFile, Succeeded = Succes
    }
		
    /// <summary>
    /// Exposes a read-only int RowId; setting it is up to the implementing type.
    /// </summary>
    public interface IRowId { int RowId { get; } }

  /// <summary>
  /// ToolTip is a method rather than a property, so callers get the text by calling ToolTip().
  /// </summary>
  public interface IToolTip { string ToolTip(); }

  /// <summary>
  /// Equal is 0 and the default; LessThanOrEqual is 5, BitWiseAnd 6, and NotBetween 14. Text tests
  /// (StartsWith, EndsWith, Contains), sort directions (Ascending 10, Descending 11) and range or
  /// set tests (In 12, Between 13) share one numbering.
  /// </summary>
  public enum CompareOperator { Equal , NotEqual , GreaterThan , GreaterThanOrEqual, LessThan , LessThanOrEqual , BitWiseAnd , StartsWith , EndsWith, Contains, Ascending, Descending, In,
        Between, NotBetween
	}

  /// <summary>
  /// BMP is 0 and so the default, while UNK sits at 9 in the middle of the list. An uninitialised
  /// value therefore reads as BMP, not UNK. DIR is 23 and WWW, the last, is 29.
  /// </summary>
  public enum FileextensionsTypes { BMP, GIF, IEF, JPEG, JFIF, SVG, TIFF, PNG, PDF, UNK, TXT, DOC, DOCX, XLS, XLSX, RTF, HTML, MHT, ODT, XML, ENUB, CSV, ZIP, DIR, XLSM, XLTX, MSG, EML, ODS, WWW }
    /// <summary>
    /// Adds Match on top of IReuseClass&lt;T&gt;, so an implementer must provide Clear, node and
    /// Match.
    /// </summary>
    public interface IReuseClassMatch<T> : IReuseClass<T>
    {
        /// <summary>
        /// Takes System.Object, brought in by the using directive, so any value, null included, can
        /// be passed. What counts as a match is decided by the implementer.
        /// </summary>
        bool Match(Object obj);
    }
    
    /// <summary>
    /// The base contract: a Clear method and a settable node of type UniLinkedListNode&lt;T&gt;,
    /// with the same T as the interface.
    /// </summary>
    public interface IReuseClass<T>
    {
        void Clear();
        /// <summary>
        /// The name is lowercase as written and has both a getter and a setter, so code outside the
        /// implementer can replace the node.
        /// </summary>
        UniLinkedListNode<T> node { get; set; }
    }


}
