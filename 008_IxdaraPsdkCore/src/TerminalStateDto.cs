/*
 * A positional record pairing device and transaction manager state, compared by value.
 */
using FenleZo;

namespace Ixdara.Psdk.Core;

public record TerminalStateDto(PaymentDeviceState Device, TransactionManagerState TransactionManagerState);
