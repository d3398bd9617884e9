/*
 * Declares one statistics call taking a raw string and four cart operations, each taking a request
 * contract and returning its matching response.
 */
using Elterex.Pay.Pos.Services.Contracts;

namespace Elterex.Pay.Pos.Services
{
    interface ITalvonoApi
    {
        void RegisterCall(string data);
        InsertCartResponse InsertCart(InsertCartRequest request);
        ConfirmCartResponse ConfirmCart(ConfirmCartRequest request);
        CheckCartResponse CheckCart(CheckCartRequest request);
        CancelCartResponse CancelCart(CancelCartRequest request);
    }
}
