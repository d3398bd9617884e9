/*
 * Holds one company's document print layout: a name, a font, five free texts, a watermark image, a
 * flags byte and two byte arrays whose slots store the row and column position of each printed
 * element. Most named properties just read or write one slot of _Rows or _Cols, so the slot index,
 * not the property, is what gets persisted. SetDefault fills in a standard placement. saveFields
 * and loadFields stream the fields in one fixed order, and the client API version picks stream
 * version 3 or 4, which differ only in whether the font is included. Equality and hashing go by
 * the row number.
 */
using System;
using Torlatec.Common;
using System.IO.Compression;

namespace Torlatec.DataModel
{
    public class CompanyDocumentLayout : TorlatecBaseEntity, TorlatecStreamableEntity, IdKeyName
    {
        /// <summary>
        /// Stream class identifier returned by ClassId.
        /// </summary>
        public const int CLASSID = 10;

        /// <summary>
        /// Position tables of 70 bytes each as allocated by the constructor; an element's row sits
        /// in _Rows and its column in _Cols, usually at the same index, and loadFields or
        /// SetColsRows can replace either array as a whole.
        /// </summary>
        byte[] _Rows, _Cols;
        /// <summary>
        /// Filled from the reader in loadFields, and otherwise only once through the CompanyId
        /// setter.
        /// </summary>
        int _CompanyId;
        /// <summary>
        /// Row number of this layout; it is the identity used by Equals, GetHashCode and RowId, and
        /// it is the first value streamed.
        /// </summary>
        byte _RowNo;
        public string _Name;
        public string _Font;
        /// <summary>
        /// _Flags packs options as bits (1 default, 2 landscape, 4 watermark, 8 hide totals, 16 fit
        /// to page); _UseFor holds a CompanyLayoutType value as one byte.
        /// </summary>
        byte _Flags, _UseFor;
        public string _FreeText1;
        public string _FreeText2;
        public string _FreeText3;
        public string _FreeText4;
        public string _FreeText5;
        public byte[] _Watermark;
        /// <summary>
        /// LastMessage, MessageLanguage and MessageType are neither written by saveFields nor read
        /// by loadFields, so they only live on this instance.
        /// </summary>
        public string LastMessage;
        public Language MessageLanguage;
        public DebtorEmailType MessageType;
        #region Defaults
        /// <summary>
        /// Writes the standard row positions into the listed slots only; slots not named here keep
        /// what they held, which is zero for a freshly constructed layout. Slot 48 holds the logo
        /// height rather than a row.
        /// </summary>
        private static void SetDefaultRow(byte[] rb)
        {
            rb[0] = 72; /*_GridStartRow*/ rb[1] = 120; /*_GridEndRow*/ rb[2] = 30; /*_DocTextLength*/ rb[3] = 4; /*_LeftMargin*/ rb[4] = 5; /*_RowHeight*/
            rb[10] = 22; /*_AddressRow*/ rb[11] = 0; /*_DeliveryRow*/ rb[12] = 2; /*_LogoRow*/ rb[13] = 58; /*_AccountRow*/ rb[14] = 46; /*_DocNameRow*/
            rb[15] = 50; /*_DocNumRow*/ rb[16] = 54; /*_OrderNumberRow*/ rb[17] = 62; /*_DateRow*/ rb[18] = 70; /*_YourRefRow*/ rb[19] = 0; /*_OurRefRow*/
            rb[20] = 0; /*_PaymentRow*/ rb[21] = 66; /*_PaymentDateRow*/ rb[25] = 0; /*_FreeText1Row*/ rb[26] = 4; /*_FreeText2Row*/ rb[27] = 8; /*_FreeText3Row*/
            rb[28] = 12; /*_FreeText4Row*/ rb[29] = 16; /*_FreeText5Row*/ rb[30] = 0; /*_RemarkRow*/ rb[31] = 0; /*_WatermarkRow*/ rb[32] = 121; /*_CompanyBankRow*/
            rb[33] = 126; /*_CompanySWITFRow*/ rb[34] = 38; /*_CompanyIBANRow*/ rb[35] = 0; /*_CompanyFIKRow*/ rb[36] = 18; /*_CompanyRegNoRow*/ rb[48] = 10; /*_LogoHeight*/
        }

        /// <summary>
        /// Column counterpart of SetDefaultRow; slots 0 to 5 place the line columns, and slot 48
        /// holds the logo width, paired with the logo height at the same index of _Rows.
        /// </summary>
        private static void SetDefaultCol(byte[] cb)
        {
            cb[0] = 1; /*_ItemCol*/ cb[1] = 10; /*_TextCol*/ cb[2] = 65; /*_QtyCol*/ cb[3] = 80; /*_PriceCol*/ cb[4] = 100; /*_DiscountPctCol*/ cb[5] = 110; /*_TotalCol*/
            cb[10] = 3; /*_AddressCol*/ cb[11] = 0; /*_DeliveryCol*/ cb[12] = 90; /*_LogoCol*/ cb[13] = 85; /*_AccountCol*/ cb[14] = 85; /*_DocNameCol*/ cb[15] = 85; /*_DocNumCol*/
            cb[16] = 85; /*_OrderNumberCol*/ cb[17] = 85; /*_DateCol*/ cb[18] = 85; /*_YourRefCol*/ cb[19] = 0; /*_OurRefCol*/ cb[20] = 0; /*_PaymentCol*/ cb[21] = 85; /*_PaymentDateCol*/
            cb[25] = 4; /*_FreeText1Col*/ cb[26] = 4; /*_FreeText2Col*/ cb[27] = 4; /*_FreeText3Col*/ cb[28] = 4; /*_FreeText4Col*/ cb[29] = 4; /*_FreeText5Col*/
            cb[30] = 0; /*_RemarkCol*/ cb[31] = 0; /*_WatermarkCol*/ cb[32] = 3; /*_CompanyBankCol*/ cb[33] = 3; /*_CompanySWIFTCol*/ cb[34] = 80; /*_CompanyIBANCol*/
            cb[35] = 0; /*_CompanyFIKCol*/ cb[36] = 80; /*_CompanyRegNoCol*/ cb[48] = 20; /*_LogoWidth*/ cb[51] = 3; /*_MessageCol*/
        }
        #endregion

        /// <summary>
        /// Writes fields in the exact order loadFields reads them; any change to this sequence must
        /// be mirrored there and tied to a version number, or existing streams will be read out of
        /// step.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.write(_RowNo);
            Streaming.writeString(_Name, w);
            Streaming.writeString(_FreeText1, w);
            Streaming.writeString(_FreeText2, w);
            Streaming.writeString(_FreeText3, w);
            Streaming.writeString(_FreeText4, w);
            Streaming.writeString(_FreeText5, w);
            // The font exists only from stream version 4, which Version returns for client API 70
            // and above.
            if (SaveVersion >= 4)
                Streaming.writeString(_Font, w);
            w.write(_Flags);
            w.write(_UseFor);
            var Rows = _Rows;
            var Cols = _Cols;
            // Rows and columns go through StreamingManager with the writer cast to Unistream,
            // while the watermark goes through Streaming; a writer that is not a Unistream makes
            // the cast throw InvalidCastException.
            StreamingManager.writeBytes(Rows, (Unistream)w);
            StreamingManager.writeBytes(Cols, (Unistream)w);
            Streaming.writeBytes(_Watermark, w);
        }

        /// <summary>
        /// Accepts only stream versions 3 and 4 and reads in the order saveFields writes.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 3 && SavedWithVersion != 4)
                throw new VersionException(this, SavedWithVersion);

            // The company id comes from the reader, not from the stream, and is assigned to the
            // field directly, past the set-once property.
            _CompanyId = r.CompanyId;
            _RowNo = r.readByte();
            // Looks up the cached layout with the same company and row number and passes its
            // values to each read call; without a cached copy, this instance's own current values
            // are passed instead.
            var org = (CompanyDocumentLayout)Company.GetRecordFromCache(_CompanyId, typeof(CompanyDocumentLayout), _RowNo) ?? this;
            _Name = Streaming.readString(r, org._Name, 30);
            _FreeText1 = Streaming.readString(r, org._FreeText1, 100);
            _FreeText2 = Streaming.readString(r, org._FreeText2, 100);
            _FreeText3 = Streaming.readString(r, org._FreeText3, 100);
            _FreeText4 = Streaming.readString(r, org._FreeText4, 100);
            _FreeText5 = Streaming.readString(r, org._FreeText5, 100);
            // Version 3 streams carry no font, so _Font keeps whatever value it already had.
            if (SavedWithVersion >= 4)
                _Font = Streaming.readString(r, org._Font, 50);
            _Flags = r.readByte();
            _UseFor = r.readByte();
            // Internal readers read the three byte arrays without a prior value; other readers
            // pass the cached record's arrays, as the string reads above do.
            if (r.InternalUse)
            {
                _Rows = Streaming.readBytes(r);
                _Cols = Streaming.readBytes(r);
                _Watermark = Streaming.readBytes(r);
            }
            else
            {
                _Rows = Streaming.readBytes(org._Rows, r);
                _Cols = Streaming.readBytes(org._Cols, r);
                _Watermark = Streaming.readBytes(org._Watermark, r);
            }
        }

        /// <summary>
        /// Both arrays are 70 bytes, while the highest slot any property uses is 63, so the slots
        /// above that stay spare.
        /// </summary>
        public CompanyDocumentLayout() { _Rows = new byte[70]; _Cols = new byte[70]; }

        /// <summary>
        /// Replaces all flags with only the default bit, so landscape, watermark and fit-to-page
        /// are off and totals are shown (bit 8 clear), then fills the standard columns and rows.
        /// </summary>
        public void SetDefault()
        {
            _Flags = 1; // _Default
            SetDefaultCol(_Cols);
            SetDefaultRow(_Rows);
        }

        /// <summary>
        /// Set-once: the setter only takes effect while the stored id is zero, so after CompanyId =
        /// 5 a later CompanyId = 7 is ignored.
        /// </summary>
        public int CompanyId
        {
            get { return _CompanyId; }
            set
            {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }

        /// <summary>
        /// Stored as a single byte, which KeyName also formats back into the enum name.
        /// </summary>
        public CompanyLayoutType UseFor
        {
            get { return (CompanyLayoutType)_UseFor; }
            set { _UseFor = (byte)value; }
        }

        /// <summary>
        /// The line columns occupy _Cols slots 0 to 9; slot 8 holds the line font size rather than
        /// a column.
        /// </summary>
        public byte _ItemCol
        {
            get { return _Cols[0]; }
            set { _Cols[0] = value; }
        }
        public byte _TextCol
        {
            get { return _Cols[1]; }
            set { _Cols[1] = value; }
        }
        public byte _QtyCol
        {
            get { return _Cols[2]; }
            set { _Cols[2] = value; }
        }
        public byte _PriceCol
        {
            get { return _Cols[3]; }
            set { _Cols[3] = value; }
        }
        public byte _DiscountPctCol
        {
            get { return _Cols[4]; }
            set { _Cols[4] = value; }
        }
        public byte _TotalCol
        {
            get { return _Cols[5]; }
            set { _Cols[5] = value; }
        }
        public byte _UnitCol
        {
            get { return _Cols[6]; }
            set { _Cols[6] = value; }
        }
        public byte _CartonsLineCol
        {
            get { return _Cols[7]; }
            set { _Cols[7] = value; }
        }
        public byte _LineFontSize
        {
            get { return _Cols[8]; }
            set { _Cols[8] = value; }
        }
        public byte _WeightCol
        {
            get { return _Cols[9]; }
            set { _Cols[9] = value; }
        }

        /// <summary>
        /// Column positions for variants 1 and 2, warehouse, location and volume live in _Rows
        /// slots 5 to 9, because _Cols slots 5 to 9 are taken by the line columns above; moving
        /// them to other slots would reinterpret stored layouts.
        /// </summary>
        public byte _Variant1Col
        {
            get { return _Rows[5]; }
            set { _Rows[5] = value; }
        }
        public byte _Variant2Col
        {
            get { return _Rows[6]; }
            set { _Rows[6] = value; }
        }
        public byte _WarehouseCol
        {
            get { return _Rows[7]; }
            set { _Rows[7] = value; }
        }
        public byte _LocationCol
        {
            get { return _Rows[8]; }
            set { _Rows[8] = value; }
        }
        public byte _VolumeCol
        {
            get { return _Rows[9]; }
            set { _Rows[9] = value; }
        }

        /// <summary>
        /// Discount column is kept in _Rows slot 55, since _Cols slot 55 belongs to _Variant4Col.
        /// </summary>
        public byte _DiscountCol
        {
            get { return _Rows[55]; }
            set { _Rows[55] = value; }
        }

        /// <summary>
        /// Header elements from here on pair a row in _Rows with a column in _Cols at the same
        /// index; for example, the address at slot 10 defaults to row 22, column 3.
        /// </summary>
        public byte _GridStartRow
        {
            get { return _Rows[0]; }
            set { _Rows[0] = value; }
        }
        public byte _GridEndRow
        {
            get { return _Rows[1]; }
            set { _Rows[1] = value; }
        }
        public byte _AddressRow
        {
            get { return _Rows[10]; }
            set { _Rows[10] = value; }
        }
        public byte _AddressCol
        {
            get { return _Cols[10]; }
            set { _Cols[10] = value; }
        }
        public byte _DeliveryRow
        {
            get { return _Rows[11]; }
            set { _Rows[11] = value; }
        }
        public byte _DeliveryCol
        {
            get { return _Cols[11]; }
            set { _Cols[11] = value; }
        }
        public byte _LogoRow
        {
            get { return _Rows[12]; }
            set { _Rows[12] = value; }
        }
        public byte _LogoCol
        {
            get { return _Cols[12]; }
            set { _Cols[12] = value; }
        }
        public byte _AccountRow
        {
            get { return _Rows[13]; }
            set { _Rows[13] = value; }
        }
        public byte _AccountCol
        {
            get { return _Cols[13]; }
            set { _Cols[13] = value; }
        }
        public byte _DocNameRow
        {
            get { return _Rows[14]; }
            set { _Rows[14] = value; }
        }
        public byte _DocNameCol
        {
            get { return _Cols[14]; }
            set { _Cols[14] = value; }
        }
        public byte _DocNumRow
        {
            get { return _Rows[15]; }
            set { _Rows[15] = value; }
        }
        public byte _DocNumCol
        {
            get { return _Cols[15]; }
            set { _Cols[15] = value; }
        }
        public byte _OrderNumberRow
        {
            get { return _Rows[16]; }
            set { _Rows[16] = value; }
        }
        public byte _OrderNumberCol
        {
            get { return _Cols[16]; }
            set { _Cols[16] = value; }
        }
        public byte _DateRow
        {
            get { return _Rows[17]; }
            set { _Rows[17] = value; }
        }
        public byte _DateCol
        {
            get { return _Cols[17]; }
            set { _Cols[17] = value; }
        }
        public byte _YourRefRow
        {
            get { return _Rows[18]; }
            set { _Rows[18] = value; }
        }
        public byte _YourRefCol
        {
            get { return _Cols[18]; }
            set { _Cols[18] = value; }
        }
        public byte _OurRefRow
        {
            get { return _Rows[19]; }
            set { _Rows[19] = value; }
        }
        public byte _OurRefCol
        {
            get { return _Cols[19]; }
            set { _Cols[19] = value; }
        }
        public byte _PaymentRow
        {
            get { return _Rows[20]; }
            set { _Rows[20] = value; }
        }
        public byte _PaymentCol
        {
            get { return _Cols[20]; }
            set { _Cols[20] = value; }
        }
        public byte _PaymentDateRow
        {
            get { return _Rows[21]; }
            set { _Rows[21] = value; }
        }
        public byte _PaymentDateCol
        {
            get { return _Cols[21]; }
            set { _Cols[21] = value; }
        }
        public byte _DeliveryDateRow
        {
            get { return _Rows[22]; }
            set { _Rows[22] = value; }
        }
        public byte _DeliveryDateCol
        {
            get { return _Cols[22]; }
            set { _Cols[22] = value; }
        }
        public byte _FreeText1Row
        {
            get { return _Rows[25]; }
            set { _Rows[25] = value; }
        }
        public byte _FreeText1Col
        {
            get { return _Cols[25]; }
            set { _Cols[25] = value; }
        }
        public byte _FreeText2Row
        {
            get { return _Rows[26]; }
            set { _Rows[26] = value; }
        }
        public byte _FreeText2Col
        {
            get { return _Cols[26]; }
            set { _Cols[26] = value; }
        }
        public byte _FreeText3Row
        {
            get { return _Rows[27]; }
            set { _Rows[27] = value; }
        }
        public byte _FreeText3Col
        {
            get { return _Cols[27]; }
            set { _Cols[27] = value; }
        }
        public byte _FreeText4Row
        {
            get { return _Rows[28]; }
            set { _Rows[28] = value; }
        }
        public byte _FreeText4Col
        {
            get { return _Cols[28]; }
            set { _Cols[28] = value; }
        }
        public byte _FreeText5Row
        {
            get { return _Rows[29]; }
            set { _Rows[29] = value; }
        }
        public byte _FreeText5Col
        {
            get { return _Cols[29]; }
            set { _Cols[29] = value; }
        }
        public byte _RemarkRow
        {
            get { return _Rows[30]; }
            set { _Rows[30] = value; }
        }
        public byte _RemarkCol
        {
            get { return _Cols[30]; }
            set { _Cols[30] = value; }
        }
        public byte _WatermarkRow
        {
            get { return _Rows[31]; }
            set { _Rows[31] = value; }
        }
        public byte _WatermarkCol
        {
            get { return _Cols[31]; }
            set { _Cols[31] = value; }
        }
        public byte _CompanyBankRow
        {
            get { return _Rows[32]; }
            set { _Rows[32] = value; }
        }
        public byte _CompanyBankCol
        {
            get { return _Cols[32]; }
            set { _Cols[32] = value; }
        }
        public byte _CompanySWITFRow
        {
            get { return _Rows[33]; }
            set { _Rows[33] = value; }
        }
        public byte _CompanySWIFTCol
        {
            get { return _Cols[33]; }
            set { _Cols[33] = value; }
        }
        public byte _CompanyIBANRow
        {
            get { return _Rows[34]; }
            set { _Rows[34] = value; }
        }
        public byte _CompanyIBANCol
        {
            get { return _Cols[34]; }
            set { _Cols[34] = value; }
        }
        public byte _CompanyFIKRow
        {
            get { return _Rows[35]; }
            set { _Rows[35] = value; }
        }
        public byte _CompanyFIKCol
        {
            get { return _Cols[35]; }
            set { _Cols[35] = value; }
        }
        public byte _CompanyRegNoRow
        {
            get { return _Rows[36]; }
            set { _Rows[36] = value; }
        }
        public byte _CompanyRegNoCol
        {
            get { return _Cols[36]; }
            set { _Cols[36] = value; }
        }
        public byte _DebtorRegNoRow
        {
            get { return _Rows[37]; }
            set { _Rows[37] = value; }
        }
        public byte _DebtorRegNoCol
        {
            get { return _Cols[37]; }
            set { _Cols[37] = value; }
        }
        public byte _PaymentFIKCodeRow
        {
            get { return _Rows[38]; }
            set { _Rows[38] = value; }
        }
        public byte _PaymentFIKCodeCol
        {
            get { return _Cols[38]; }
            set { _Cols[38] = value; }
        }
        public byte _CompanyAddressRow
        {
            get { return _Rows[39]; }
            set { _Rows[39] = value; }
        }
        public byte _CompanyAddressCol
        {
            get { return _Cols[39]; }
            set { _Cols[39] = value; }
        }
        /// <summary>
        /// Slots 2 to 4 of _Rows hold a text length, a margin and a row height rather than
        /// positions; their _Cols counterparts are the quantity, price and discount-percent
        /// columns.
        /// </summary>
        public byte _DocTextLength
        {
            get { return _Rows[2]; }
            set { _Rows[2] = value; }
        }
        public byte _LeftMargin
        {
            get { return _Rows[3]; }
            set { _Rows[3] = value; }
        }
        public byte _RowHeight
        {
            get { return _Rows[4]; }
            set { _Rows[4] = value; }
        }

        private byte _version
        {
            get { return _Cols[40]; }
            set { _Cols[40] = value; }
        }

        /// <summary>
        /// Employee and VAT-percent columns are stored in _Rows slots 40 and 42, whose _Cols
        /// counterparts hold the private _version value and the week column.
        /// </summary>
        public byte _EmployeeCol
        {
            get { return _Rows[40]; }
            set { _Rows[40] = value; }
        }
        /// <summary>
        /// File extension type kept as a byte in _Cols slot 41; no property uses _Rows slot 41.
        /// </summary>
        public FileextensionsTypes _Fileextension
        {
            get { return (FileextensionsTypes)_Cols[41]; }
            set { _Cols[41] = (byte)value; }
        }
        public byte _VatPctCol
        {
            get { return _Rows[42]; }
            set { _Rows[42] = value; }
        }
        public byte _WeekCol
        {
            get { return _Cols[42]; }
            set { _Cols[42] = value; }
        }
        public byte _DateOrderCol
        {
            get { return _Cols[43]; }
            set { _Cols[43] = value; }
        }
        public byte _ShipmentRow
        {
            get { return _Rows[44]; }
            set { _Rows[44] = value; }
        }
        public byte _ShipmentCol
        {
            get { return _Cols[44]; }
            set { _Cols[44] = value; }
        }
        public byte _ProjectRow
        {
            get { return _Rows[45]; }
            set { _Rows[45] = value; }
        }
        public byte _ProjectCol
        {
            get { return _Cols[45]; }
            set { _Cols[45] = value; }
        }
        public byte _EANRow
        {
            get { return _Rows[46]; }
            set { _Rows[46] = value; }
        }
        public byte _EANCol
        {
            get { return _Cols[46]; }
            set { _Cols[46] = value; }
        }
        public byte _RequisitionRow
        {
            get { return _Rows[47]; }
            set { _Rows[47] = value; }
        }
        public byte _RequisitionCol
        {
            get { return _Cols[47]; }
            set { _Cols[47] = value; }
        }
        public byte _LogoHeight
        {
            get { return _Rows[48]; }
            set { _Rows[48] = value; }
        }
        public byte _LogoWidth
        {
            get { return _Cols[48]; }
            set { _Cols[48] = value; }
        }
        public byte _ContactRow
        {
            get { return _Rows[49]; }
            set { _Rows[49] = value; }
        }
        public byte _ContactCol
        {
            get { return _Cols[49]; }
            set { _Cols[49] = value; }
        }
        public byte _DeliveryTermRow
        {
            get { return _Rows[50]; }
            set { _Rows[50] = value; }
        }
        public byte _DeliveryTermCol
        {
            get { return _Cols[50]; }
            set { _Cols[50] = value; }
        }
        public byte _MessageRow
        {
            get { return _Rows[51]; }
            set { _Rows[51] = value; }
        }
        public byte _MessageCol
        {
            get { return _Cols[51]; }
            set { _Cols[51] = value; }
        }
        /// <summary>
        /// Slot 52 of _Rows holds a page-number position, sharing the index with the photo column
        /// in _Cols slot 52.
        /// </summary>
        public byte _PageNumberPos
        {
            get { return _Rows[52]; }
            set { _Rows[52] = value; }
        }
        public byte _PhotoCol
        {
            get { return _Cols[52]; }
            set { _Cols[52] = value; }
        }
        public byte _PhoneRow
        {
            get { return _Rows[53]; }
            set { _Rows[53] = value; }
        }
        public byte _PhoneCol
        {
            get { return _Cols[53]; }
            set { _Cols[53] = value; }
        }
        public byte _WwwRow
        {
            get { return _Rows[54]; }
            set { _Rows[54] = value; }
        }
        public byte _WwwCol
        {
            get { return _Cols[54]; }
            set { _Cols[54] = value; }
        }
        /// <summary>
        /// Variant 3 sits in _Cols slot 23, which has no paired row property.
        /// </summary>
        public byte _Variant3Col
        {
            get { return _Cols[23]; }
            set { _Cols[23] = value; }
        }

        public byte _Variant4Col
        {
            get { return _Cols[55]; }
            set { _Cols[55] = value; }
        }
        /// <summary>
        /// Variant 5 uses _Rows slot 56, while _Cols slot 56 holds the top margin.
        /// </summary>
        public byte _Variant5Col
        {
            get { return _Rows[56]; }
            set { _Rows[56] = value; }
        }
        /// <summary>
        /// The bank name keeps its row in _Rows slot 57 and its column in _Cols slot 58, not one
        /// shared index; the bottom margin uses _Rows slot 58.
        /// </summary>
        public byte _CompanyBankNameRow
        {
            get { return _Rows[57]; }
            set { _Rows[57] = value; }
        }
        public byte _CompanyBankNameCol
        {
            get { return _Cols[58]; }
            set { _Cols[58] = value; }
        }
        public byte _TopMargin
        {
            get { return _Cols[56]; }
            set { _Cols[56] = value; }
        }

        public byte _ButtomMargin
        {
            get { return _Rows[58]; }
            set { _Rows[58] = value; }
        }
        public byte _VatNumberRow
        {
            get { return _Rows[59]; }
            set { _Rows[59] = value; }
        }
        public byte _VatNumberCol
        {
            get { return _Cols[59]; }
            set { _Cols[59] = value; }
        }
        /// <summary>
        /// Icon columns and the amount-including-VAT column occupy _Cols slots 60 to 63, the
        /// highest slots any property touches.
        /// </summary>
        public byte _PhotoIconCol
        {
            get { return _Cols[60]; }
            set { _Cols[60] = value; }
        }
        public byte _WWWIconCol
        {
            get { return _Cols[61]; }
            set { _Cols[61] = value; }
        }
        public byte _AttachmentIconCol
        {
            get { return _Cols[62]; }
            set { _Cols[62] = value; }
        }
        public byte _AmountInclVatCol
        {
            get { return _Cols[63]; }
            set { _Cols[63] = value; }
        }

        /// <summary>
        /// Overwrites every flag bit at once, unlike the single-bit properties below.
        /// </summary>
        public void SetFlags(byte _Flags)
        {
            this._Flags = _Flags;
        }

        /// <summary>
        /// Keeps the given arrays themselves, so later changes by the caller show up in this layout
        /// and the reverse; each needs at least 64 bytes, or the accessors for the higher slots
        /// throw IndexOutOfRangeException.
        /// </summary>
        public void SetColsRows(byte[] Cols, byte[] Rows)
        {
            _Cols = Cols;
            _Rows = Rows;
        }

        /// <summary>
        /// Each flag property clears its own bit and then ORs in the new value, leaving other bits
        /// intact; for example, _Flags 6 with _Default = true becomes 7.
        /// </summary>
        public bool _Default
        {
            get { return (_Flags & 1) != 0; }
            set {_Flags = (byte)((_Flags & ~1) | (value? 1 : 0)); }
        }

        public bool _Landscape
        {
            get { return (_Flags & 2) != 0; }
            set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); }
        }

        public bool _HasWatermark
        {
            get { return (_Flags & 4) != 0; }
            set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); }
        }
        /// <summary>
        /// Inverted bit: 8 set means totals are hidden, so a zero flags byte shows totals, and
        /// setting true clears the bit.
        /// </summary>
        public bool _ShowTotals
        {
            get { return (_Flags & 8) == 0; }
            set { _Flags = (byte)((_Flags & ~8) | (value ? 0 : 8)); }
        }
        public bool _FitToPage
        {
            get { return (_Flags & 16) != 0; }
            set { _Flags = (byte)((_Flags & ~16) | (value ? 16 : 0)); }
        }

        /// <summary>
        /// The layout name serves as the key string.
        /// </summary>
        public string KeyStr { get { return _Name; } set { _Name = value; } }

        /// <summary>
        /// The key name is the CompanyLayoutType name of UseFor, not the layout's own name.
        /// </summary>
        public string KeyName { get => ((CompanyLayoutType)_UseFor).ToString(); }
        public string PropertyOfKeyStr { get => "Name"; }

        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// No notes, documents or attachment are kept here; these return false or null and drop any
        /// assignment.
        /// </summary>
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set {} }
        public Object Attachment { get { return null; } set { } }
        /// <summary>
        /// Once either side has a nonzero row number, row numbers decide equality, so two distinct
        /// instances with row 5 are equal; when both rows are zero, the comparison falls back to
        /// ==.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as CompanyDocumentLayout;
            if (other != null && (other._RowNo != 0 || this._RowNo != 0))
                return this._RowNo == other._RowNo;
            return this == other;
        }

        /// <summary>
        /// Consistent with Equals: equal row numbers give equal hashes, and every row-zero layout
        /// hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return _RowNo;
        }
        public Type BaseEntityType() { return typeof(CompanyDocumentLayout); }

        /// <summary>
        /// Clients below API 70 get stream version 3, without the font; newer clients get version
        /// 4.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 70)
                return 3;
            return 4;
        }
        public int ClassId()
        {
            return CLASSID;
        }

        /// <summary>
        /// The setter keeps only the low byte in an unchecked context, so 300 becomes 44.
        /// </summary>
        public int RowId
        {
            get { return _RowNo; }
            set { _RowNo = (byte) value; }
        }
    }
}
