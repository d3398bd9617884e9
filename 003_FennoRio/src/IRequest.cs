/*
 * Defines the key strings for request fields and an abstract disposable base holding a
 * PelsaTra.IRequest pointer. The pointer starts null, getRequest returns it unchanged, and
 * disposing with true calls ReleaseRequest; a call with false releases nothing.
 */
using System;
using System.Runtime.InteropServices;
using PelsaTra;

namespace FennoRio
{
    public abstract unsafe partial class IRequest : IDisposable
    {
        /// <summary>
        /// Every TAG_ constant is a public const, so its value is compiled into each caller, and
        /// changing a value requires rebuilding those callers before they use the new key. The
        /// string value, not the constant's name, is the key, so wherever the two differ the value
        /// is what counts.
        /// </summary>
        public const string TAG_SEQUENCENUMBER = "SequenceNumber";

        public const string TAG_REQUESTERLOCATIONID = "RequesterLocationId";

        public const string TAG_REQUESTERSTATIONID = "RequesterStationId";

        public const string TAG_REQUESTERTRANSREFNUM = "RequesterTransRefNum";

        public const string TAG_VALIDATIONID = "ValidationId";

        public const string TAG_VALIDATIONCODE = "ValidationCode";

        public const string TAG_REQUESTERHARDWAREID = "RequesterHardwareId";

        public const string TAG_TERMINALDATATYPE = "TerminalDataType";

        public const string TAG_KEYMGMTDATATYPE = "KeyMgmtDataType";

        public const string TAG_TARGET = "Target";

        public const string TAG_INPUTMETHOD = "InputMethod";

        /// <summary>
        /// The tags from here to AmountVAT all begin with "Amount". TAG_EMVAMOUNTAUTHORIZED,
        /// TAG_LOCALAMOUNT and the T- and G-prefixed totals further down are separate keys with
        /// different strings.
        /// </summary>
        public const string TAG_AMOUNT = "Amount";

        public const string TAG_AMOUNTAUTHORIZED = "AmountAuthorized";

        public const string TAG_AMOUNTEXTRA = "AmountExtra";

        public const string TAG_AMOUNTDONATION = "AmountDonation";

        public const string TAG_AMOUNTTOTAL = "AmountTotal";

        public const string TAG_AMOUNTUSED = "AmountUsed";

        public const string TAG_AMOUNTVAT = "AmountVAT";

        public const string TAG_AUTHCODEINPUTMETHOD = "AuthCodeInputMethod";

        public const string TAG_BANKAUTHCODE = "BankAuthCode";

        public const string TAG_BANKRESULTCODE = "BankResultCode";

        /// <summary>
        /// The Bin and DCC tags up to DCCCommission are separate keys. DCCFlag, DCCFlagDecider,
        /// DCCReasonInd and RejectNonDcc appear further down, and RejectNonDcc has a lowercase "cc"
        /// in its value.
        /// </summary>
        public const string TAG_BINAMOUNT = "BinAmount";

        public const string TAG_BINCURRENCY = "BinCurrency";

        public const string TAG_BINCURRENCYDESCRIPTION = "BinCurrencyDescription";

        public const string TAG_BINRATE = "BinRate";

        public const string TAG_DCCMARKUP = "DCCMarkup";

        public const string TAG_DCCSPONSOR = "DCCSponsor";

        public const string TAG_DCCPROVIDER = "DCCProvider";

        public const string TAG_DCCCOMMISSION = "DCCCommission";

        public const string TAG_CARDEXPIRYDATE = "CardExpiryDate";

        public const string TAG_CARDFUNCTIONID = "CardFunctionId";

        public const string TAG_CARDFUNCTIONNAME = "CardFunctionName";

        public const string TAG_CARDINPUTMETHOD = "CardInputMethod";

        public const string TAG_CARDINVOICECOMPANYID = "CardInvoiceCompanyId";

        public const string TAG_CARDINVOICECOMPANYNAME = "CardInvoiceCompanyName";

        public const string TAG_CARDISSUENUMBER = "CardIssueNumber";

        public const string TAG_CARDNUMBER = "CardNumber";

        public const string TAG_CARDSCHEMEID = "CardSchemeId";

        public const string TAG_CARDSCHEMENAME = "CardSchemeName";

        public const string TAG_CARDSCHEMELABEL = "CardSchemeLabel";

        public const string TAG_CARDSTARTDATE = "CardStartDate";

        /// <summary>
        /// The three track tags differ only in their final digit, as do the PrintData, UserData,
        /// Message1 to Message3, EmvData, EmvIssuerScript and Data tags below. A wrong digit still
        /// produces a valid-looking key for a different field.
        /// </summary>
        public const string TAG_CARDTRACK1DATA = "CardTrack1Data";

        public const string TAG_CARDTRACK2DATA = "CardTrack2Data";

        public const string TAG_CARDTRACK3DATA = "CardTrack3Data";

        public const string TAG_CURRENCY = "Currency";

        public const string TAG_CURRENCYUSED = "CurrencyUsed";

        public const string TAG_DCCFLAG = "DCCFlag";

        public const string TAG_EFTAUTHORIZATIONTYPE = "EftAuthorizationType";

        public const string TAG_EFTSETTLEMENTTYPE = "EftSettlementType";

        public const string TAG_ERRORCODE = "ErrorCode";

        public const string TAG_LOCALAMOUNT = "LocalAmount";

        public const string TAG_LOCALCURRENCY = "LocalCurrency";

        public const string TAG_MERCHANTID = "MerchantId";

        public const string TAG_MESSAGE = "Message";

        public const string TAG_PRINTDATA1 = "PrintData1";

        public const string TAG_PRINTDATA2 = "PrintData2";

        public const string TAG_PRINTDATA3 = "PrintData3";

        public const string TAG_PRINTDATA4 = "PrintData4";

        public const string TAG_RESULT = "Result";

        public const string TAG_RESULTREASON = "ResultReason";

        public const string TAG_STATUS = "Status";

        public const string TAG_TIMESTAMP = "TimeStamp";

        public const string TAG_TRANSREFNUM = "TransRefNum";

        public const string TAG_USERDATA1 = "UserData1";

        public const string TAG_USERDATA2 = "UserData2";

        public const string TAG_USERDATA3 = "UserData3";

        public const string TAG_USERDATA4 = "UserData4";

        /// <summary>
        /// SequenceNumberToCancel is its own key, separate from TAG_SEQUENCENUMBER, even though
        /// both values begin with "SequenceNumber".
        /// </summary>
        public const string TAG_SEQUENCENUMBERTOCANCEL = "SequenceNumberToCancel";

        public const string TAG_EMVTERMINALID = "EmvTerminalId";

        public const string TAG_INSTANCETERMINALID = "InstanceTerminalId";

        public const string TAG_EMVTRACK2EQUIVALENT = "EmvTrack2Equivalent";

        public const string TAG_EMVAPPLICATIONID = "EmvApplicationId";

        public const string TAG_EMVPINVERIFIED = "EmvPinVerified";

        public const string TAG_SIGNATUREREQUIRED = "SignatureRequired";

        public const string TAG_EMVCRYPTOGRAM = "EmvCryptogram";

        public const string TAG_EMVCRYPTOGRAMTYPE = "EmvCryptogramType";

        public const string TAG_EMVUNPREDICTABLENUMBER = "EmvUnpredictableNumber";

        /// <summary>
        /// This value is "CardHolderName" with a capital H, while CardholderNameFirst,
        /// CardholderNameLast and the other cardholder tags below use "Cardholder". Under ordinal
        /// comparison a key written with one spelling does not equal one written with the other.
        /// </summary>
        public const string TAG_CARDHOLDERNAME = "CardHolderName";

        public const string TAG_EMVDATA1 = "EmvData1";

        public const string TAG_EMVDATA2 = "EmvData2";

        public const string TAG_EMVSCENARIOID = "EmvScenarioId";

        public const string TAG_ZONEID = "ZoneId";

        public const string TAG_ATTENDANTID = "AttendantId";

        public const string TAG_EMVOPTION = "EmvOption";

        public const string TAG_INVOICEID = "InvoiceId";

        public const string TAG_TABLEREF = "TableRef";

        public const string TAG_EMVTERMINALMESSAGE = "EmvTerminalMessage";

        public const string TAG_EMVAUTHORIZED = "EmvAuthorized";

        public const string TAG_PRINTRECEIPT = "PrintReceipt";

        public const string TAG_CARDHOLDERNAMEFIRST = "CardholderNameFirst";

        public const string TAG_CARDHOLDERNAMELAST = "CardholderNameLast";

        public const string TAG_CARDHOLDERSTREETADDRESS1 = "CardholderStreetAddress1";

        public const string TAG_CARDHOLDERSTREETADDRESS2 = "CardholderStreetAddress2";

        public const string TAG_CARDHOLDERCITY = "CardholderCity";

        public const string TAG_CARDHOLDERZIPCODE = "CardholderZipCode";

        public const string TAG_CARDHOLDERSTATE = "CardholderState";

        public const string TAG_CARDHOLDERCOUNTRY = "CardholderCountry";

        public const string TAG_CARDHOLDERCOMPANY = "CardholderCompany";

        public const string TAG_CARDHOLDEREMAIL = "CardholderEmail";

        public const string TAG_AVSRESULT = "AvsResult";

        public const string TAG_CVV2RESULT = "CVV2Result";

        public const string TAG_POSENVIRONMENT = "PosEnvironment";

        public const string TAG_CVV2 = "CVV2";

        public const string TAG_EFTTYPE = "EftType";

        public const string TAG_REJECTNONDCC = "RejectNonDcc";

        public const string TAG_EMVAPPVERSIONNUMBER = "EmvAppVersionNumber";

        public const string TAG_EMVTERMINALTYPE = "EmvTerminalType";

        public const string TAG_EMVTERMINALCOUNTRYCODE = "EmvTerminalCountryCode";

        public const string TAG_EMVTERMINALVERIFRESULT = "EmvTerminalVerifResult";

        public const string TAG_EMVTERMINALCAPABILITIES = "EmvTerminalCapabilities";

        public const string TAG_MAXEMVTERMINALCAPABILITIES = "MaxEmvTerminalCapabilities";

        public const string TAG_MAXNFCTERMINALCAPABILITIES = "MaxNfcTerminalCapabilities";

        public const string TAG_EMVTRANSACTIONCURRENCYCODE = "EmvTransactionCurrencyCode";

        public const string TAG_EMVTRANSACTIONSTATUSINFORMATION = "EmvTransactionStatusInformation";

        public const string TAG_EMVCARDCURRENCYCODE = "EmvCardCurrencyCode";

        public const string TAG_EMVAPPINTERCHANGEPROFILE = "EmvAppInterchangeProfile";

        public const string TAG_EMVAPPLICATIONTRANSCOUNTER = "EmvApplicationTransCounter";

        public const string TAG_EMVAPPLICATIONUSAGECONTROL = "EmvApplicationUsageControl";

        public const string TAG_EMVISSUERAPPDATA = "EmvIssuerAppData";

        public const string TAG_EMVCVMRESULT = "EmvCvmResult";

        public const string TAG_EMVAPPPANSEQNUMBER = "EmvAppPanSeqNumber";

        /// <summary>
        /// The value is spelled "Authentification". Since the string itself is the key, changing
        /// the spelling changes which entry is read or written.
        /// </summary>
        public const string TAG_EMVISSUERAUTHENTIFICATIONDATA = "EmvIssuerAuthentificationData";

        public const string TAG_EMVAUTHORIZATIONRESPONSECODE = "EmvAuthorizationResponseCode";

        public const string TAG_EMVISSUERSCRIPT1 = "EmvIssuerScript1";

        public const string TAG_EMVISSUERSCRIPT2 = "EmvIssuerScript2";

        public const string TAG_EMVAMOUNTAUTHORIZED = "EmvAmountAuthorized";

        public const string TAG_REQUESTLIST = "RequestList";

        public const string TAG_RESPONSELIST = "ResponseList";

        public const string TAG_RECEIPT = "Receipt";

        public const string TAG_MODE = "Mode";

        public const string TAG_FILESEQUENCENUMBER = "FileSequenceNumber";

        public const string TAG_FILEREQUESTCOUNT = "FileRequestCount";

        public const string TAG_FILESUBMITTERIDENTIFIER = "FileSubmitterIdentifier";

        public const string TAG_FILEDATE = "FileDate";

        public const string TAG_FILENAME = "FileName";

        public const string TAG_XMLVERSION = "XMLVersion";

        /// <summary>
        /// Some values end in a capital "ID", such as "DeviceID", "KeySetID" and "TermHWID", while
        /// most others end in "Id". Keys must be written exactly as they appear here.
        /// </summary>
        public const string TAG_DEVICEID = "DeviceID";

        public const string TAG_MESSAGE1 = "Message1";

        public const string TAG_MESSAGE2 = "Message2";

        public const string TAG_MESSAGE3 = "Message3";

        public const string TAG_FILEPROCESSINGRESULT = "FileProcessingResult";

        public const string TAG_FILEPROCESSINGRESULTREASON = "FileProcessingResultReason";

        public const string TAG_STATUSTYPE = "StatusType";

        public const string TAG_STATUSMESSAGE = "StatusMessage";

        public const string TAG_STATUSCODE = "StatusCode";

        public const string TAG_DATA1 = "Data1";

        public const string TAG_DATA2 = "Data2";

        public const string TAG_CHECKINDATE = "CheckInDate";

        public const string TAG_CHECKOUTDATE = "CheckOutDate";

        public const string TAG_BANKTERMINALID = "BankTerminalId";

        public const string TAG_BALANCENEW = "BalanceNew";

        public const string TAG_BALANCEPREV = "BalancePrev";

        public const string TAG_BALANCEAMOUNT = "BalanceAmount";

        public const string TAG_CARDNUMBEREMBOSSED = "CardNumberEmbossed";

        /// <summary>
        /// The value writes "Giftcard" with a lowercase c, which the all-capitals constant name
        /// does not show.
        /// </summary>
        public const string TAG_EFTGIFTCARDTYPE = "EftGiftcardType";

        public const string TAG_EMVISSUERSCRIPTS = "EmvIssuerScripts";

        public const string TAG_RETRIEVEREPORT = "RetrieveReport";

        public const string TAG_TOKEN = "Token";

        public const string TAG_TYPE = "Type";

        public const string TAG_COMMAND = "Command";

        public const string TAG_DATA = "Data";

        public const string TAG_ACCOUNTTYPE = "AccountType";

        public const string TAG_GRATUITYFLAG = "GratuityFlag";

        public const string TAG_GRATUITYMAXPERC = "GratuityMaxPerc";

        public const string TAG_EFTTRANSREQUEST = "EftTransRequest";

        public const string TAG_EMVFORMFACTORINDICATOR = "EmvFormFactorIndicator";

        public const string TAG_TRANSOFFLINEPENDING = "TransOfflinePending";

        public const string TAG_TRANSOFFLINEERROR = "TransOfflineError";

        public const string TAG_EMVMERCHANTCUSTOMDATA = "EmvMerchantCustomData";

        public const string TAG_DCCFLAGDECIDER = "DCCFlagDecider";

        public const string TAG_COUNTRY = "Country";

        public const string TAG_MESSAGEID = "MessageId";

        /// <summary>
        /// The name and the value run in opposite order: TAG_MESSAGEIDREPLY holds "ReplyMessageId".
        /// </summary>
        public const string TAG_MESSAGEIDREPLY = "ReplyMessageId";

        public const string TAG_CARDHOLDERDATA1 = "CardholderData1";

        public const string TAG_CARDHOLDERDATA2 = "CardholderData2";

        public const string TAG_TERMINITTYPE = "TermInitType";

        public const string TAG_PROCESSINDICATOR = "ProcessIndicator";

        /// <summary>
        /// The value is the shortened "CICAKeyVerNum", not a string that matches the constant's
        /// name.
        /// </summary>
        public const string TAG_CICAKEYVERSION = "CICAKeyVerNum";

        public const string TAG_CICHECKCTLVALUE = "CICheckCtlValue";

        public const string TAG_CACHECKCTLVALUE = "CACheckCtlValue";

        public const string TAG_KEYSETID = "KeySetID";

        public const string TAG_TRANSKEYENCRYPTED = "TransKeyEncrypted";

        public const string TAG_TRANSKEYCHECKCTLVALUE = "TransKeyCheckCtlValue";

        public const string TAG_PINKEYENCRYPTED = "PINKeyEncrypted";

        public const string TAG_PINKEYCHECKCTLVALUE = "PINKeyCheckCtlValue";

        public const string TAG_MAC = "MAC";

        public const string TAG_PINKEYINDEX = "PINKeyIndex";

        public const string TAG_RANDOMNUM = "RandomNum";

        public const string TAG_TERMMANUFACTCODE = "TermManufactCode";

        public const string TAG_TERMMODELCODE = "TermModelCode";

        public const string TAG_TERMHWID = "TermHWID";

        public const string TAG_TERMSWNAME = "TermSWName";

        public const string TAG_TERMSWVERSION = "TermSWVersion";

        public const string TAG_EMVKERNEL = "EmvKernel";

        public const string TAG_TERMINALDATA = "TerminalData";

        public const string TAG_KEYMGMTDATA = "KeyMgmtData";

        public const string TAG_TERMSERIALNUMBER = "TermSerialNumber";

        public const string TAG_INTEGRATORDATA = "IntegratorData";

        public const string TAG_PROXYINFO = "ProxyInfo";

        public const string TAG_POSINFO = "POSInfo";

        public const string TAG_REVENUECENTERID = "RevenueCenterId";

        public const string TAG_PARTIALAUTHFLAG = "PartialAuthFlag";

        public const string TAG_TRANSACTIONUID = "TransactionUID";

        public const string TAG_ORIGINALRTRN = "OriginalRTRN";

        public const string TAG_TRANSACTIONDATA = "TransactionData";

        public const string TAG_ALLOWEDTRANSACTIONSLIST = "AllowedTransactionsList";

        public const string TAG_REPORTITEM = "ReportItem";

        public const string TAG_ATRANSACTION = "ATransaction";

        public const string TAG_REPORTSHIFTID = "ReportShiftId";

        /// <summary>
        /// The T-prefixed tags from here to TDCCFlag and the G-prefixed tags below are each their
        /// own set of keys. The prefix is part of the string, so TLocalAmount and GLocalAmount
        /// never match TAG_LOCALAMOUNT.
        /// </summary>
        public const string TAG_TLOCALCURRENCY = "TLocalCurrency";

        public const string TAG_TLOCALAMOUNT = "TLocalAmount";

        public const string TAG_TCOUNT = "TCount";

        public const string TAG_TGRATUITYAMOUNT = "TGratuityAmount";

        public const string TAG_TPENNIESAMOUNT = "TPenniesAmount";

        public const string TAG_TBINAMOUNT = "TBinAmount";

        public const string TAG_TBINCURRENCY = "TBinCurrency";

        public const string TAG_TDCCFLAG = "TDCCFlag";

        public const string TAG_REPORTOPERATORID = "ReportOperatorId";

        public const string TAG_REPORTINSTANCETID = "ReportInstanceTid";

        public const string TAG_GLOCALCURRENCY = "GLocalCurrency";

        public const string TAG_GLOCALAMOUNT = "GLocalAmount";

        /// <summary>
        /// These values end in uppercase "CR" and "DB", as do GCountCR and GCountDB.
        /// </summary>
        public const string TAG_GLOCALAMOUNTCR = "GLocalAmountCR";

        public const string TAG_GLOCALAMOUNTDB = "GLocalAmountDB";

        public const string TAG_GCOUNT = "GCount";

        public const string TAG_GCOUNTCR = "GCountCR";

        public const string TAG_GCOUNTDB = "GCountDB";

        public const string TAG_GGRATUITYAMOUNT = "GGratuityAmount";

        public const string TAG_GPENNIESAMOUNT = "GPenniesAmount";

        /// <summary>
        /// The value is the short "PinBlk", which does not follow the constant name.
        /// </summary>
        public const string TAG_PINBLOCK = "PinBlk";

        public const string TAG_PINRANDOMNUMBER = "PINRandomNum";

        public const string TAG_PINLENGTH = "PINLength";

        public const string TAG_KSNPIN = "KsnPin";

        public const string TAG_KSNCARDDATA = "KsnCardData";

        public const string TAG_EMVTERMINALREFMANUFACTURER = "EmvTerminalRefManufacturer";

        public const string TAG_TERMINALIP = "TerminalIp";

        public const string TAG_TERMINALIPMASK = "TerminalIpMask";

        public const string TAG_TERMINALIPDNS = "TerminalIpDns";

        /// <summary>
        /// TerminalIpDns and TerminalIpDns1 are two separate keys, just as the unnumbered
        /// TAG_MESSAGE is separate from Message1.
        /// </summary>
        public const string TAG_TERMINALIPDNS1 = "TerminalIpDns1";

        public const string TAG_TERMINALIPDHCP = "TerminalIpDhcp";

        public const string TAG_TERMINALIPGW = "TerminalIpGw";

        /// <summary>
        /// Both TMS tags carry the digit 1 in their values, and no unnumbered form of them exists
        /// among these constants.
        /// </summary>
        public const string TAG_TMSSERVERIP1 = "TmsServerIp1";

        public const string TAG_TMSSERVERPORT1 = "TmsServerPort1";

        public const string TAG_LANGUAGE = "Language";

        public const string TAG_SOFTWAREVERSION = "SoftwareVersion";

        public const string TAG_SOFTWAREPACKAGE = "SoftwarePackage";

        public const string TAG_SERVICEREQUESTSTIME = "ServiceRequestsTime";

        public const string TAG_CONFIRMREQUIRED = "ConfirmRequired";

        public const string TAG_EMVDEDICATEDFILENAME = "EmvDedicatedFileName";

        public const string TAG_DISABLERECEIPT = "DisableReceipt";

        public const string TAG_MARKETDATA = "MarketData";

        public const string TAG_TRANSACTIONUPLOADTRYCOUNTER = "TransactionUploadTryCounter";

        public const string TAG_EMVTRANSACTIONSEQUENCENUMBER = "EmvTransactionSequenceNumber";

        public const string TAG_EMVINTERFACEDEVICESERIALNUMBER = "EmvInterfaceDeviceSerialNumber";

        public const string TAG_EMVTRANSACTIONCATEGORYCODE = "EmvTransactionCategoryCode";

        public const string TAG_EMVSERVICECODE = "EmvServiceCode";

        public const string TAG_EMVTAGSCONTAINER = "EmvTagsContainer";

        public const string TAG_SHIFTID = "ShiftId";

        public const string TAG_SVCAMOUNTMESSAGE = "SVCAmountMessage";

        public const string TAG_POIADDITIONALDATA = "POIAdditionalData";

        public const string TAG_APPROVALREASON = "ApprovalReason";

        public const string TAG_ACQUIRERTRANSACTIONREFERENCE = "AcquirerTransactionReference";

        public const string TAG_MEMBERID = "MemberId";

        public const string TAG_GUESTCOUNT = "GuestCount";

        public const string TAG_KSNPAN = "KsnPan";

        /// <summary>
        /// The constant names are long, but the values are the short "Cvc3C" and "Cvm3C" used by
        /// this tag and the next.
        /// </summary>
        public const string TAG_CARDHOLDERVERIFICATIONCAPABILITIES3C = "Cvc3C";

        public const string TAG_CARDHOLDERVERIFICATIONMETHOD3C = "Cvm3C";

        public const string TAG_TRANSINITIATOR = "TransInitiator";

        public const string TAG_COFINDICATOR = "COFIndicator";

        public const string TAG_MITTYPE = "MITType";

        public const string TAG_SCATRANSREF = "SCATransRef";

        public const string TAG_AGREEMENTREF = "AgreementRef";

        public const string TAG_TDSVERSION = "TdsVersion";

        public const string TAG_TDSDSTRANSID = "TdsDSTransID";

        public const string TAG_BANKAUTHORIZATIONID = "BankAuthorizationId";

        public const string TAG_TERMIMEI = "TermIMEI";

        public const string TAG_REBOOTREASON = "RebootReason";

        public const string TAG_REBOOTDATE = "RebootDate";

        public const string TAG_RESTARTREASON = "RestartReason";

        public const string TAG_RESTARTDATE = "RestartDate";

        public const string TAG_DCCREASONIND = "DCCReasonInd";

        public const string TAG_ACQUIRERREPLYCODE = "AcquirerReplyCode";

        public const string TAG_SCAEXEMPTIONIND = "SCAExemptionInd";

        public const string TAG_ATTENDANTIDPASSWORD = "AttendantIdPassword";

        public const string TAG_CARDINPUTATTEMPT = "CardInputAttempt";

        public const string TAG_REPORT = "Report";

        /// <summary>
        /// "ParkingData" is one key, and "ParkingData.LicensePlate" and "ParkingData.Duration" are
        /// separate dotted keys that begin with it. A prefix match on "ParkingData" would therefore
        /// catch all three.
        /// </summary>
        public const string TAG_PARKINGDATA = "ParkingData";

        public const string TAG_PARKINGDATA_LICENSEPLATE = "ParkingData.LicensePlate";

        public const string TAG_PARKINGDATA_DURATION = "ParkingData.Duration";

        /// <summary>
        /// Because it is protected internal, subclasses and other code in this assembly can set it;
        /// it stays null until one of them does.
        /// </summary>
        protected internal PelsaTra.IRequest* myRequest;

        /// <summary>
        /// Returns the stored pointer without checking it, so callers get null until the pointer
        /// has been set.
        /// </summary>
        public PelsaTra.IRequest* getRequest()
        {
            return myRequest;
        }

        protected IRequest()
        {
            myRequest = null;
        }
        
        /// <summary>
        /// Only the disposing path releases the request; with false, nothing is released here.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseRequest();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Stops the runtime from finalizing this object after Dispose has already run.
            GC.SuppressFinalize(this);
        }
    }
}
