/*
 * Carries the totals of one reconciliation and decodes them from a native record: counts and
 * amounts for sales, refunds, cashbacks, surcharges and gratuities, plus the overall transaction
 * count, net amount and acquirer name. op_Implicit walks that record in fixed 40-byte groups, each
 * an 8-byte optional count followed by a 32-byte optional amount, with the transaction count and
 * net amount first. ReadOptionalInt32 and ReadDecimal turn each slot into an object, or into null,
 * from its presence byte. The optional acquirer name comes last at offset 240.
 */
namespace FenleZo
{
	[System.Runtime.InteropServices.ComVisible(true)]
	public struct ReconciliationSummary
	{
		private string acquirerName_;
		private FenleZo.Decimal totalCashbacksAmount_;
		private FenleZo.OptionalInt32 totalCashbacksCount_;
		private FenleZo.Decimal totalGratuitiesAmount_;
		private FenleZo.OptionalInt32 totalGratuitiesCount_;
		private FenleZo.Decimal totalNetAmount_;
		private FenleZo.Decimal totalRefundsAmount_;
		private FenleZo.OptionalInt32 totalRefundsCount_;
		private FenleZo.Decimal totalSalesAmount_;
		private FenleZo.OptionalInt32 totalSalesCount_;
		private FenleZo.Decimal totalSurchargesAmount_;
		private FenleZo.OptionalInt32 totalSurchargesCount_;
		private FenleZo.OptionalInt32 totalTransactionCount_;


		/// <summary>
		/// Parameters follow the native record order, each count before its amount and the acquirer
		/// name last, not the field order. op_Implicit passes them by position, so reordering
		/// either side would swap same-typed values without a compile error.
		/// </summary>
		public ReconciliationSummary(OptionalInt32 totalTransactionCount, Decimal totalNetAmount, OptionalInt32 totalRefundsCount, Decimal totalRefundsAmount, OptionalInt32 totalSalesCount, Decimal totalSalesAmount, OptionalInt32 totalCashbacksCount, Decimal totalCashbacksAmount, OptionalInt32 totalSurchargesCount, Decimal totalSurchargesAmount, OptionalInt32 totalGratuitiesCount, Decimal totalGratuitiesAmount, string acquirerName)
		{
			acquirerName_ = acquirerName;
			totalCashbacksAmount_ = totalCashbacksAmount;
			totalCashbacksCount_ = totalCashbacksCount;
			totalGratuitiesAmount_ = totalGratuitiesAmount;
			totalGratuitiesCount_ = totalGratuitiesCount;
			totalNetAmount_ = totalNetAmount;
			totalRefundsAmount_ = totalRefundsAmount;
			totalRefundsCount_ = totalRefundsCount;
			totalSalesAmount_ = totalSalesAmount;
			totalSalesCount_ = totalSalesCount;
			totalSurchargesAmount_ = totalSurchargesAmount;
			totalSurchargesCount_ = totalSurchargesCount;
			totalTransactionCount_ = totalTransactionCount;
		}

		public string AcquirerName
		{
			get { return acquirerName_; }
		}

		public FenleZo.Decimal TotalCashbacksAmount
		{
			get { return totalCashbacksAmount_; }
		}

		public FenleZo.OptionalInt32 TotalCashbacksCount
		{
			get { return totalCashbacksCount_; }
		}

		public FenleZo.Decimal TotalGratuitiesAmount
		{
			get { return totalGratuitiesAmount_; }
		}

		public FenleZo.OptionalInt32 TotalGratuitiesCount
		{
			get { return totalGratuitiesCount_; }
		}

		public FenleZo.Decimal TotalNetAmount
		{
			get { return totalNetAmount_; }
		}

		public FenleZo.Decimal TotalRefundsAmount
		{
			get { return totalRefundsAmount_; }
		}

		public FenleZo.OptionalInt32 TotalRefundsCount
		{
			get { return totalRefundsCount_; }
		}

		public FenleZo.Decimal TotalSalesAmount
		{
			get { return totalSalesAmount_; }
		}

		public FenleZo.OptionalInt32 TotalSalesCount
		{
			get { return totalSalesCount_; }
		}

		public FenleZo.Decimal TotalSurchargesAmount
		{
			get { return totalSurchargesAmount_; }
		}

		public FenleZo.OptionalInt32 TotalSurchargesCount
		{
			get { return totalSurchargesCount_; }
		}

		public FenleZo.OptionalInt32 TotalTransactionCount
		{
			get { return totalTransactionCount_; }
		}

		/// <summary>
		/// The 8-byte slot keeps its presence byte at offset 4; when it is zero the count is null
		/// rather than an OptionalInt32 with no value.
		/// </summary>
		private static unsafe FenleZo.OptionalInt32 ReadOptionalInt32(byte* field)
		{
			return *(field + 4) != 0 ? new FenleZo.OptionalInt32((NativeStd.NativeOptionalInt32*)field) : null;
		}

		/// <summary>
		/// The 32-byte slot keeps its presence byte at offset 24 and passes the int at offset 8 and
		/// the long at offset 16 to Decimal. For the refunds amount at raw+48, that means the flag
		/// at raw+72, the int at raw+56 and the long at raw+64.
		/// </summary>
		private static unsafe FenleZo.Decimal ReadDecimal(byte* field)
		{
			return *(field + 24) != 0 ? new FenleZo.Decimal(*(int*)(field + 8), *(long*)(field + 16)) : null;
		}

		internal static unsafe ReconciliationSummary op_Implicit(fenlezo.ReconciliationSummary* value)
		{
			byte* raw = (byte*)value;
			FenleZo.OptionalInt32 totalTransactionCount = ReadOptionalInt32(raw);
			FenleZo.Decimal totalNetAmount = ReadDecimal(raw + 8);
			FenleZo.OptionalInt32 totalRefundsCount = ReadOptionalInt32(raw + 40);
			FenleZo.Decimal totalRefundsAmount = ReadDecimal(raw + 48);
			FenleZo.OptionalInt32 totalSalesCount = ReadOptionalInt32(raw + 80);
			FenleZo.Decimal totalSalesAmount = ReadDecimal(raw + 88);
			FenleZo.OptionalInt32 totalCashbacksCount = ReadOptionalInt32(raw + 120);
			FenleZo.Decimal totalCashbacksAmount = ReadDecimal(raw + 128);
			FenleZo.OptionalInt32 totalSurchargesCount = ReadOptionalInt32(raw + 160);
			FenleZo.Decimal totalSurchargesAmount = ReadDecimal(raw + 168);
			FenleZo.OptionalInt32 totalGratuitiesCount = ReadOptionalInt32(raw + 200);
			FenleZo.Decimal totalGratuitiesAmount = ReadDecimal(raw + 208);
			// The acquirer name's presence byte is 24 bytes in, at record offset 264; zero gives
			// null.
			NativeStd.NativeOptionalString* optionalAcquirerName = (NativeStd.NativeOptionalString*)(raw + 240);
			string acquirerName = *((byte*)optionalAcquirerName + 24) == 0 ? null : Module1.ReadUtf8String((NativeStd.NativeString*)optionalAcquirerName);
			FenleZo.ReconciliationSummary temp = new FenleZo.ReconciliationSummary(
				totalTransactionCount,
				totalNetAmount,
				totalRefundsCount,
				totalRefundsAmount,
				totalSalesCount,
				totalSalesAmount,
				totalCashbacksCount,
				totalCashbacksAmount,
				totalSurchargesCount,
				totalSurchargesAmount,
				totalGratuitiesCount,
				totalGratuitiesAmount,
				acquirerName
			);
			return temp;
		}
	}
}
