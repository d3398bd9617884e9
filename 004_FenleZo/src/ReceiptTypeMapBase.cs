/*
 * Maps each ReceiptType to one Receipt using a private Dictionary. The virtual members insert,
 * count, look up and list keys, and get_dict exposes the dictionary itself.
 */
namespace FenleZo {
	public class ReceiptTypeMapBase {
		private System.Collections.Generic.Dictionary<ReceiptType, Receipt> internal_dict_ = new System.Collections.Generic.Dictionary<ReceiptType, Receipt>();

		public ReceiptTypeMapBase() {
		}

		public virtual void insert(ReceiptType key, Receipt val) {
			// Assigning through the indexer replaces any receipt already stored under key, so a
			// duplicate key overwrites instead of throwing.
			internal_dict_[key] = val;
		}

		public virtual int Count() {
			return internal_dict_.Count;
		}

		public virtual Receipt Find(ReceiptType key) {
			Receipt val = default(Receipt);
			if (internal_dict_.TryGetValue(key, out val)) {
				return val;
			}
			// A missing key returns null rather than throwing.
			return null;
		}

		public virtual ReceiptType[] GetKeys() {
			var keyCollection = internal_dict_.Keys;
			// Copies the keys into a new array in dictionary enumeration order. Later inserts do
			// not change an array already returned.
			var arrayKeys = new ReceiptType[keyCollection.Count];
			int index_keyCollection = 0;
			foreach (var itKeys in keyCollection) {
				arrayKeys[index_keyCollection] = itKeys;
				index_keyCollection = index_keyCollection + 1;
			}

			return arrayKeys;
		}

		public System.Collections.Generic.Dictionary<ReceiptType, Receipt> get_dict() {
			// Returns the live dictionary, so changes made through it show up in Count, Find and
			// GetKeys.
			return internal_dict_;
		}
	}

}
