/*
 * Carries an encrypted PIN block with its format string and an optional additional input, and
 * rebuilds that value from a native record through op_Implicit. The encrypted block is read from
 * the start of the record, the format string from byte offset 36 and the optional input from
 * offset 60.
 */
namespace FenleZo
{
	[System.Runtime.InteropServices.ComVisible(true)]
	public struct CardholderPin
	{
		private string additionalInput_;
		private FenleZo.EncryptedData encPinBlock_;
		private string pinFormat_;


		public CardholderPin(EncryptedData encPinBlock, string pinFormat, string additionalInput)
		{
			additionalInput_ = additionalInput;
			encPinBlock_ = encPinBlock;
			pinFormat_ = pinFormat;
		}

		public string AdditionalInput
		{
			get { return additionalInput_; }
		}

		public FenleZo.EncryptedData EncPinBlock
		{
			get { return encPinBlock_; }
		}

		public string PinFormat
		{
			get { return pinFormat_; }
		}

		internal static unsafe CardholderPin op_Implicit(fenlezo.CardholderPin* value)
		{
			FenleZo.EncryptedData encPinBlock = EncryptedData.op_Implicit((fenlezo.EncryptedData*)value);
			NativeStd.NativeOptionalString* optionalAdditionalInput = (NativeStd.NativeOptionalString*)((byte*)value + 60);
			// A zero presence byte 24 bytes into the optional string, at record offset 84, leaves
			// AdditionalInput null.
			string additionalInput = *((byte*)optionalAdditionalInput + 24) == 0 ? null : Module1.ReadUtf8String((NativeStd.NativeString*)optionalAdditionalInput);
			string pinFormat = Module1.ReadUtf8String((NativeStd.NativeString*)((byte*)value + 36));
			FenleZo.CardholderPin temp = new FenleZo.CardholderPin(
				encPinBlock,
				pinFormat,
				additionalInput
			);
			return temp;
		}
	}
}
