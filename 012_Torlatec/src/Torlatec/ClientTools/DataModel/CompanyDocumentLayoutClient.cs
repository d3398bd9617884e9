/*
 * Wraps a company document layout record so the client can edit it with data binding. Most public
 * properties read and write a field of the CompanyDocumentLayout base, and their setters raise
 * PropertyChanged with a property name so bound views refresh. Most of these values are bytes for
 * a row, column, margin, height, width or font size of a printed item, or a column in the line
 * grid. DocumentUseFor and PageNumberPos show a stored number as text taken from an AppEnums list,
 * and turn the text back into its list position when set. Display attributes take their labels
 * from the CompanyDocumentLayoutText and VouchersClientText resources.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.CompilerServices;
using Torlatec.ClientTools.Controls;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using DocTypes = Torlatec.DataModel.CompanyDocumentUse;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Adds change notification on top of the base record. Each setter first writes the base field
    /// and only then raises PropertyChanged, so a handler that reads the property back sees the new
    /// value. Setters do no range, null or equality check: whatever is assigned is stored as given,
    /// and the event fires even when the value did not change.
    /// </summary>
    public class CompanyDocumentLayoutClient : CompanyDocumentLayout, INotifyPropertyChanged
    {
        /// <summary>The primary key of the table</summary>
        [Key]
        [NoSQL]
        public int PrimaryKeyId { get { return RowId; } }

        #region DisplayLabels
        /// <summary>
        /// The label is the Name member of CompanyDocumentLayoutText, chosen through nameof.
        /// Renaming the property therefore also changes which resource member is looked up.
        /// </summary>
        [Display(Name = nameof(Name), ResourceType = typeof(CompanyDocumentLayoutText))]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }

        /// <summary>
        /// UseFor is cast to int and used as an index into the AppEnums.CompanyDocLayout list. The
        /// setter does the reverse: it takes the text's position from IndexOf and casts it back to
        /// CompanyLayoutType. If UseFor is 2, the getter returns the third entry, and setting that
        /// text stores 2 again. The text names the right use only while the list entries follow the
        /// enum's numeric order. The setter also raises DocSuggestion, so anything bound to that
        /// name refreshes when the use changes.
        /// </summary>
        [AppEnum(EnumName = nameof(AppEnums.CompanyDocLayout), Enumtype = typeof(DocTypes))]
        [Display(Name = nameof(DocumentUseFor), ResourceType = typeof(CompanyDocumentLayoutText))]
        public string DocumentUseFor { get { return AppEnums.CompanyDocLayout.ToString((int)UseFor); } set { UseFor = (CompanyLayoutType)AppEnums.CompanyDocLayout.IndexOf(value); NotifyPropertyChanged("DocumentUseFor"); NotifyPropertyChanged("DocSuggestion"); } }

        [Display(Name = nameof(Default), ResourceType = typeof(CompanyDocumentLayoutText))]
        public bool Default { get { return _Default; } set { _Default = value; NotifyPropertyChanged("Default"); } }

        /// <summary>
        /// Stored as a byte index into AppEnums.PagePos and shown as that entry's text. The setter
        /// narrows the IndexOf result to byte without a check, so only positions 0 to 255 survive
        /// unchanged; a position of 256 would be stored as 0.
        /// </summary>
        [AppEnum(EnumName = "PagePos", Enumtype = typeof(DocTypes))]
        [Display(Name = nameof(PageNumberPos), ResourceType = typeof(CompanyDocumentLayoutText))]
        public string PageNumberPos { get { return AppEnums.PagePos.ToString((int)_PageNumberPos); } set { _PageNumberPos = (byte)AppEnums.PagePos.IndexOf(value); NotifyPropertyChanged("PageNumberPos"); } }

        /// <summary>
        /// The font is kept as plain text; nothing here checks it against the fonts available when
        /// printing.
        /// </summary>
        [Display(Name = nameof(Font), ResourceType = typeof(CompanyDocumentLayoutText))]
        public string Font { get { return _Font; } set { _Font = value; NotifyPropertyChanged("Font"); } }

        /// <summary>
        /// The line-grid column settings start here. Each is one byte, so values run from 0 to 255,
        /// and each setter raises PropertyChanged with its own property name.
        /// </summary>
        public byte PhotoCol { get { return _PhotoCol; } set { _PhotoCol = value; NotifyPropertyChanged("PhotoCol"); } }
        public byte PhotoIconCol { get { return _PhotoIconCol; } set { _PhotoIconCol = value; NotifyPropertyChanged("PhotoIconCol"); } }
        public byte WWWIconCol { get { return _WWWIconCol; } set { _WWWIconCol = value; NotifyPropertyChanged("WWWIconCol"); } }
        public byte ItemCol { get { return _ItemCol; } set { _ItemCol = value; NotifyPropertyChanged("ItemCol"); } }
        public byte TextCol { get { return _TextCol; } set { _TextCol = value; NotifyPropertyChanged("TextCol"); } }
        public byte QtyCol { get { return _QtyCol; } set { _QtyCol = value; NotifyPropertyChanged("QtyCol"); } }
        public byte PriceCol { get { return _PriceCol; } set { _PriceCol = value; NotifyPropertyChanged("PriceCol"); } }
        public byte DiscountPctCol { get { return _DiscountPctCol; } set { _DiscountPctCol = value; NotifyPropertyChanged("DiscountPctCol"); } }
        public byte DiscountCol { get { return _DiscountCol; } set { _DiscountCol = value; NotifyPropertyChanged("DiscountCol"); } }
        public byte TotalCol { get { return _TotalCol; } set { _TotalCol = value; NotifyPropertyChanged("TotalCol"); } }
        public byte UnitCol { get { return _UnitCol; } set { _UnitCol = value; NotifyPropertyChanged("UnitCol"); } }
        public byte Variant1Col { get { return _Variant1Col; } set { _Variant1Col = value; NotifyPropertyChanged("Variant1Col"); } }
        public byte Variant2Col { get { return _Variant2Col; } set { _Variant2Col = value; NotifyPropertyChanged("Variant2Col"); } }
        public byte Variant3Col { get { return _Variant3Col; } set { _Variant3Col = value; NotifyPropertyChanged("Variant3Col"); } }
        public byte Variant4Col { get { return _Variant4Col; } set { _Variant4Col = value; NotifyPropertyChanged("Variant4Col"); } }
        public byte Variant5Col { get { return _Variant5Col; } set { _Variant5Col = value; NotifyPropertyChanged("Variant5Col"); } }
        public byte WarehouseCol { get { return _WarehouseCol; } set { _WarehouseCol = value; NotifyPropertyChanged("WarehouseCol"); } }
        public byte EmployeeCol { get { return _EmployeeCol; } set { _EmployeeCol = value; NotifyPropertyChanged("EmployeeCol"); } }
        public byte LocationCol { get { return _LocationCol; } set { _LocationCol = value; NotifyPropertyChanged("LocationCol"); } }
        /// <summary>
        /// Landscape and ShowTotals are plain flags in the same base record and raise their change
        /// events like the byte settings.
        /// </summary>
        public bool Landscape { get { return _Landscape; } set { _Landscape = value; NotifyPropertyChanged("Landscape"); } }
        public bool ShowTotals { get { return _ShowTotals; } set { _ShowTotals = value; NotifyPropertyChanged("ShowTotals"); } }

        /// <summary>
        /// From here most printed items come as a Row and Col pair of bytes. The two halves are set
        /// and raised separately, so moving an item through both properties produces two change
        /// events.
        /// </summary>
        public byte CompanyBankRow { get { return _CompanyBankRow; } set { _CompanyBankRow = value; NotifyPropertyChanged("CompanyBankRow"); } }
        public byte CompanyBankCol { get { return _CompanyBankCol; } set { _CompanyBankCol = value; NotifyPropertyChanged("CompanyBankCol"); } }
        public byte CompanyBankNameRow { get { return _CompanyBankNameRow; } set { _CompanyBankNameRow = value; NotifyPropertyChanged("CompanyBankNameRow"); } }
        public byte CompanyBankNameCol { get { return _CompanyBankNameCol; } set { _CompanyBankNameCol = value; NotifyPropertyChanged("CompanyBankNameCol"); } }
        /// <summary>
        /// Reads and writes the base field _CompanySWITFRow, which is spelled differently from the
        /// property. Code that uses the base field directly must use that spelling, while the event
        /// carries CompanySWIFTRow.
        /// </summary>
        public byte CompanySWIFTRow { get { return _CompanySWITFRow; } set { _CompanySWITFRow = value; NotifyPropertyChanged("CompanySWIFTRow"); } }
        public byte CompanySWIFTCol { get { return _CompanySWIFTCol; } set { _CompanySWIFTCol = value; NotifyPropertyChanged("CompanySWIFTCol"); } }
        public byte CompanyIBANRow { get { return _CompanyIBANRow; } set { _CompanyIBANRow = value; NotifyPropertyChanged("CompanyIBANRow"); } }
        public byte CompanyIBANCol { get { return _CompanyIBANCol; } set { _CompanyIBANCol = value; NotifyPropertyChanged("CompanyIBANCol"); } }
        public byte CompanyFIKRow { get { return _CompanyFIKRow; } set { _CompanyFIKRow = value; NotifyPropertyChanged("CompanyFIKRow"); } }
        public byte CompanyFIKCol { get { return _CompanyFIKCol; } set { _CompanyFIKCol = value; NotifyPropertyChanged("CompanyFIKCol"); } }
        public byte CompanyRegNoRow { get { return _CompanyRegNoRow; } set { _CompanyRegNoRow = value; NotifyPropertyChanged("CompanyRegNoRow"); } }
        public byte CompanyRegNoCol { get { return _CompanyRegNoCol; } set { _CompanyRegNoCol = value; NotifyPropertyChanged("CompanyRegNoCol"); } }
        public byte DebtorRegNoRow { get { return _DebtorRegNoRow; } set { _DebtorRegNoRow = value; NotifyPropertyChanged("DebtorRegNoRow"); } }
        public byte DebtorRegNoCol { get { return _DebtorRegNoCol; } set { _DebtorRegNoCol = value; NotifyPropertyChanged("DebtorRegNoCol"); } }
        public byte PaymentFIKCodeRow { get { return _PaymentFIKCodeRow; } set { _PaymentFIKCodeRow = value; NotifyPropertyChanged("PaymentFIKCodeRow"); } }
        public byte PaymentFIKCodeCol { get { return _PaymentFIKCodeCol; } set { _PaymentFIKCodeCol = value; NotifyPropertyChanged("PaymentFIKCodeCol"); } }

        public byte ContactRow { get { return _ContactRow; } set { _ContactRow = value; NotifyPropertyChanged("ContactRow"); } }
        public byte ContactCol { get { return _ContactCol; } set { _ContactCol = value; NotifyPropertyChanged("ContactCol"); } }

        public byte DeliveryTermRow { get { return _DeliveryTermRow; } set { _DeliveryTermRow = value; NotifyPropertyChanged("DeliveryTermRow"); } }
        public byte DeliveryTermCol { get { return _DeliveryTermCol; } set { _DeliveryTermCol = value; NotifyPropertyChanged("DeliveryTermCol"); } }

        public byte MessageRow { get { return _MessageRow; } set { _MessageRow = value; NotifyPropertyChanged("MessageRow"); } }
        public byte MessageCol { get { return _MessageCol; } set { _MessageCol = value; NotifyPropertyChanged("MessageCol"); } }


        /// <summary>
        /// Column-only settings with no Row partner, like the line-grid columns near the top.
        /// </summary>
        public byte AmountInclVatCol { get { return _AmountInclVatCol; } set { _AmountInclVatCol = value; NotifyPropertyChanged("AmountInclVatCol"); } }
        public byte CartonsLineCol { get { return _CartonsLineCol; } set { _CartonsLineCol = value; NotifyPropertyChanged("CartonsLineCol"); } }

        /// <summary>
        /// GridStartRow and GridEndRow are stored independently. Nothing here keeps the start below
        /// the end, so two separate assignments can leave them in either order.
        /// </summary>
        public byte GridStartRow { get { return _GridStartRow; } set { _GridStartRow = value; NotifyPropertyChanged("GridStartRow"); } }
        public byte GridEndRow { get { return _GridEndRow; } set { _GridEndRow = value; NotifyPropertyChanged("GridEndRow"); } }

        public byte AddressRow { get { return _AddressRow; } set { _AddressRow = value; NotifyPropertyChanged("AddressRow"); } }
        public byte AddressCol { get { return _AddressCol; } set { _AddressCol = value; NotifyPropertyChanged("AddressCol"); } }

        public byte CompanyAddressRow { get { return _CompanyAddressRow; } set { _CompanyAddressRow = value; NotifyPropertyChanged("CompanyAddressRow"); } }
        public byte CompanyAddressCol { get { return _CompanyAddressCol; } set { _CompanyAddressCol = value; NotifyPropertyChanged("CompanyAddressCol"); } }

        public byte DeliveryRow { get { return _DeliveryRow; } set { _DeliveryRow = value; NotifyPropertyChanged("DeliveryRow"); } }
        public byte DeliveryCol { get { return _DeliveryCol; } set { _DeliveryCol = value; NotifyPropertyChanged("DeliveryCol"); } }

        public byte PhoneRow { get { return _PhoneRow; } set { _PhoneRow = value; NotifyPropertyChanged("PhoneRow"); } }
        public byte PhoneCol { get { return _PhoneCol; } set { _PhoneCol = value; NotifyPropertyChanged("PhoneCol"); } }

        public byte WwwRow { get { return _WwwRow; } set { _WwwRow = value; NotifyPropertyChanged("WwwRow"); } }
        public byte WwwCol { get { return _WwwCol; } set { _WwwCol = value; NotifyPropertyChanged("WwwCol"); } }

        public byte VatNumberRow { get { return _VatNumberRow; } set { _VatNumberRow = value; NotifyPropertyChanged("VatNumberRow"); } }
        public byte VatNumberCol { get { return _VatNumberCol; } set { _VatNumberCol = value; NotifyPropertyChanged("VatNumberCol"); } }

        /// <summary>
        /// The logo's place comes from LogoRow and LogoCol, and its size from LogoHeight and
        /// LogoWidth. All four are single bytes with the same 0 to 255 range.
        /// </summary>
        public byte LogoRow { get { return _LogoRow; } set { _LogoRow = value; NotifyPropertyChanged("LogoRow"); } }
        public byte LogoCol { get { return _LogoCol; } set { _LogoCol = value; NotifyPropertyChanged("LogoCol"); } }
        public byte LogoHeight { get { return _LogoHeight; } set { _LogoHeight = value; NotifyPropertyChanged("LogoHeight"); } }
        public byte LogoWidth { get { return _LogoWidth; } set { _LogoWidth = value; NotifyPropertyChanged("LogoWidth"); } }
        public byte DocNameRow { get { return _DocNameRow; } set { _DocNameRow = value; NotifyPropertyChanged("DocNameRow"); } }
        public byte DocNameCol { get { return _DocNameCol; } set { _DocNameCol = value; NotifyPropertyChanged("DocNameCol"); } }
        public byte DocNumRow { get { return _DocNumRow; } set { _DocNumRow = value; NotifyPropertyChanged("DocNumRow"); } }
        public byte DocNumCol { get { return _DocNumCol; } set { _DocNumCol = value; NotifyPropertyChanged("DocNumCol"); } }
        /// <summary>
        /// LineFontSize sits among the place settings but holds a size; it is also one byte wide.
        /// </summary>
        public byte LineFontSize { get { return _LineFontSize; } set { _LineFontSize = value; NotifyPropertyChanged("LineFontSize"); } }
        public byte OrderNumberRow { get { return _OrderNumberRow; } set { _OrderNumberRow = value; NotifyPropertyChanged("OrderNumberRow"); } }
        public byte OrderNumberCol { get { return _OrderNumberCol; } set { _OrderNumberCol = value; NotifyPropertyChanged("OrderNumberCol"); } }
        public byte EANRow { get { return _EANRow; } set { _EANRow = value; NotifyPropertyChanged("EANRow"); } }
        public byte EANCol { get { return _EANCol; } set { _EANCol = value; NotifyPropertyChanged("EANCol"); } }
        public byte DateRow { get { return _DateRow; } set { _DateRow = value; NotifyPropertyChanged("DateRow"); } }
        public byte DateCol { get { return _DateCol; } set { _DateCol = value; NotifyPropertyChanged("DateCol"); } }
        /// <summary>
        /// WeekCol and DateOrderCol have no Row partner, so each raises its change event alone.
        /// </summary>
        public byte WeekCol { get { return _WeekCol; } set { _WeekCol = value; NotifyPropertyChanged("WeekCol"); } }

        public byte DateOrderCol { get { return _DateOrderCol; } set { _DateOrderCol = value; NotifyPropertyChanged("DateOrderCol"); } }
        public byte DeliveryDateRow { get { return _DeliveryDateRow; } set { _DeliveryDateRow = value; NotifyPropertyChanged("DeliveryDateRow"); } }
        public byte DeliveryDateCol { get { return _DeliveryDateCol; } set { _DeliveryDateCol = value; NotifyPropertyChanged("DeliveryDateCol"); } }
        public byte RequisitionRow { get { return _RequisitionRow; } set { _RequisitionRow = value; NotifyPropertyChanged("RequisitionRow"); } }
        public byte RequisitionCol { get { return _RequisitionCol; } set { _RequisitionCol = value; NotifyPropertyChanged("RequisitionCol"); } }
        public byte AccountRow { get { return _AccountRow; } set { _AccountRow = value; NotifyPropertyChanged("AccountRow"); } }
        public byte AccountCol { get { return _AccountCol; } set { _AccountCol = value; NotifyPropertyChanged("AccountCol"); } }
        public byte YourRefRow { get { return _YourRefRow; } set { _YourRefRow = value; NotifyPropertyChanged("YourRefRow"); } }
        public byte YourRefCol { get { return _YourRefCol; } set { _YourRefCol = value; NotifyPropertyChanged("YourRefCol"); } }
        public byte OurRefRow { get { return _OurRefRow; } set { _OurRefRow = value; NotifyPropertyChanged("OurRefRow"); } }
        public byte OurRefCol { get { return _OurRefCol; } set { _OurRefCol = value; NotifyPropertyChanged("OurRefCol"); } }
        public byte VatPctCol { get { return _VatPctCol; } set { _VatPctCol = value; NotifyPropertyChanged("VatPctCol"); } }

        /// <summary>
        /// DocTextLength and the three margins are single bytes like the place settings, and no
        /// relation between the margins is enforced.
        /// </summary>
        public byte DocTextLength { get { return _DocTextLength; } set { _DocTextLength = value; NotifyPropertyChanged("DocTextLength"); } }
        public byte LeftMargin { get { return _LeftMargin; } set { _LeftMargin = value; NotifyPropertyChanged("LeftMargin"); } }
        public byte TopMargin { get { return _TopMargin; } set { _TopMargin = value; NotifyPropertyChanged("TopMargin"); } }
        /// <summary>
        /// Reads and writes the base field _ButtomMargin, while the event is raised as
        /// BottomMargin. Code that uses the base field directly must use the base spelling.
        /// </summary>
        public byte BottomMargin { get { return _ButtomMargin; } set { _ButtomMargin = value; NotifyPropertyChanged("BottomMargin"); } }

        /// <summary>
        /// RowHeight is a single byte, stored with no link to the margins or to the grid start and
        /// end rows.
        /// </summary>
        public byte RowHeight { get { return _RowHeight; } set { _RowHeight = value; NotifyPropertyChanged("RowHeight"); } }

        public byte RemarkRow { get { return _RemarkRow; } set { _RemarkRow = value; NotifyPropertyChanged("RemarkRow"); } }
        public byte RemarkCol { get { return _RemarkCol; } set { _RemarkCol = value; NotifyPropertyChanged("RemarkCol"); } }
        public byte PaymentRow { get { return _PaymentRow; } set { _PaymentRow = value; NotifyPropertyChanged("PaymentRow"); } }
        public byte PaymentCol { get { return _PaymentCol; } set { _PaymentCol = value; NotifyPropertyChanged("PaymentCol"); } }
        public byte PaymentDateRow { get { return _PaymentDateRow; } set { _PaymentDateRow = value; NotifyPropertyChanged("PaymentDateRow"); } }
        public byte PaymentDateCol { get { return _PaymentDateCol; } set { _PaymentDateCol = value; NotifyPropertyChanged("PaymentDateCol"); } }
        public byte ShipmentRow { get { return _ShipmentRow; } set { _ShipmentRow = value; NotifyPropertyChanged("ShipmentRow"); } }
        public byte ShipmentCol { get { return _ShipmentCol; } set { _ShipmentCol = value; NotifyPropertyChanged("ShipmentCol"); } }
        public byte ProjectRow { get { return _ProjectRow; } set { _ProjectRow = value; NotifyPropertyChanged("ProjectRow"); } }
        public byte ProjectCol { get { return _ProjectCol; } set { _ProjectCol = value; NotifyPropertyChanged("ProjectCol"); } }
        /// <summary>
        /// Each of the five free texts has a Row and Col pair here and its text further down. These
        /// are separate properties with separate events, so placing a free text and filling it in
        /// are independent edits.
        /// </summary>
        public byte FreeText1Row { get { return _FreeText1Row; } set { _FreeText1Row = value; NotifyPropertyChanged("FreeText1Row"); } }
        public byte FreeText1Col { get { return _FreeText1Col; } set { _FreeText1Col = value; NotifyPropertyChanged("FreeText1Col"); } }
        public byte FreeText2Row { get { return _FreeText2Row; } set { _FreeText2Row = value; NotifyPropertyChanged("FreeText2Row"); } }
        public byte FreeText2Col { get { return _FreeText2Col; } set { _FreeText2Col = value; NotifyPropertyChanged("FreeText2Col"); } }
        public byte FreeText3Row { get { return _FreeText3Row; } set { _FreeText3Row = value; NotifyPropertyChanged("FreeText3Row"); } }
        public byte FreeText3Col { get { return _FreeText3Col; } set { _FreeText3Col = value; NotifyPropertyChanged("FreeText3Col"); } }
        public byte FreeText4Row { get { return _FreeText4Row; } set { _FreeText4Row = value; NotifyPropertyChanged("FreeText4Row"); } }
        public byte FreeText4Col { get { return _FreeText4Col; } set { _FreeText4Col = value; NotifyPropertyChanged("FreeText4Col"); } }
        public byte FreeText5Row { get { return _FreeText5Row; } set { _FreeText5Row = value; NotifyPropertyChanged("FreeText5Row"); } }
        public byte FreeText5Col { get { return _FreeText5Col; } set { _FreeText5Col = value; NotifyPropertyChanged("FreeText5Col"); } }
        /// <summary>
        /// Free text values are stored exactly as given, null included; the string setters do no
        /// trimming or length check.
        /// </summary>
        public string FreeText1 { get { return _FreeText1; } set { _FreeText1 = value; NotifyPropertyChanged("FreeText1"); } }
        public string FreeText2 { get { return _FreeText2; } set { _FreeText2 = value; NotifyPropertyChanged("FreeText2"); } }
        public string FreeText3 { get { return _FreeText3; } set { _FreeText3 = value; NotifyPropertyChanged("FreeText3"); } }
        public string FreeText4 { get { return _FreeText4; } set { _FreeText4 = value; NotifyPropertyChanged("FreeText4"); } }
        public string FreeText5 { get { return _FreeText5; } set { _FreeText5 = value; NotifyPropertyChanged("FreeText5"); } }
        public byte[] WatermarkImage { get { return _Watermark; } set { _Watermark = value; NotifyPropertyChanged("Watermark"); } }
        public string WatermarkText { get { return string.Empty; } set { NotifyPropertyChanged("WatermarkText"); } }
        /// <summary>
        /// FitToPage is a flag in the base record alongside Landscape, stored and raised the same
        /// way.
        /// </summary>
        public bool FitToPage { get { return _FitToPage; } set { _FitToPage = value; NotifyPropertyChanged("FitToPage"); } }

        /// <summary>
        /// Unlike the other labels, this one comes from VouchersClientText. The value is a
        /// FileextensionsTypes enum, stored as given.
        /// </summary>
        [Display(Name = nameof(Fileextension), ResourceType = typeof(VouchersClientText))]
        public FileextensionsTypes Fileextension { get { return _Fileextension; } set { _Fileextension = value; NotifyPropertyChanged("Fileextension"); } }


        #endregion

        /// <summary>Raised when a property on this object has a new value.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        ///  Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        public void NotifyPropertyChanged(string propertyName)
        {
            // The null-conditional call reads the event once; with no subscribers nothing is
            // raised and no exception occurs. The setters above pass literal names, and a name
            // must match a bound property's name for that binding to refresh.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
