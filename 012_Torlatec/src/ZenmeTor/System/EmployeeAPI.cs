/*
 * Wraps two server commands for the session's current employee: one sends a new password and
 * reports an error code, the other fetches the employee's data into an object the caller supplies.
 * Each method gets a stream from InitCall keyed by a command Guid and writes its arguments. The
 * password call then hands the stream to CallErrorCode. The fetch call runs Call itself, unpacks
 * the returned bytes and deserializes them, turning failures into ErrorCodes values and recording
 * network failures in _LastError.
 */
using System;
using System.Collections.Concurrent;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.DataModel;
using System.Threading.Tasks;

namespace ZenmeTor.System
{
    public class EmployeeAPI : BaseAPI
    {
        public EmployeeAPI(Session session, Torlatec.DataModel.Company CompanyEntity) : base(session, CompanyEntity)
        {
        }

        public EmployeeAPI(BaseAPI api) : base(api) { }

        /// <summary>
        /// This method set a password of the current employee.
        /// </summary>
        /// <param name="Password">String representing the Password.</param>
        /// <returns>The result of the operation its ErrorCode</returns>
        public Task<ErrorCodes> SetPasswordOnEmployee(string Password)
        {
            // The Guid selects which server command InitCall prepares the stream for.
            var ApiCmd = new Guid(826734707, 28981, 18685, 164, 115, 173, 100, 154, 117, 255, 24);
            var stream = InitCall(ApiCmd);
            // The password is the only argument and is written after InitCall, so it follows
            // whatever InitCall put on the stream.
            stream.write(Password);
            return CallErrorCode(stream);
        }

        /// <summary>
        /// This returns the current employee's information.
        /// </summary>
        /// <param name="Employee">The employee to be loaded.</param>
        /// <returns>The result of the operation its ErrorCode</returns>
        public Task<ErrorCodes> GetEmployee(Torlatec.DataModel.Employee Employee)
        {
            var ApiCmd = new Guid(3809709666u, 65249, 17122, 153, 240, 120, 117, 125, 112, 190, 253);
            var stream = InitCall(ApiCmd);
            // RunContinuationsAsynchronously keeps awaiting callers' continuations from running
            // inline on the thread that calls TrySetResult.
            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);

            // Results map as follows: a faulted call gives NetworkError, a null unpack result
            // passes on the current _LastError, and a successful unpack fills Employee and gives
            // Succes.
            Call(stream).ContinueWith(
                (Task<byte[]> r) =>
                {
                    ErrorCodes Err;
                    if (r.IsFaulted)
                        Err = _LastError = ErrorCodes.NetworkError;
                    else
                    {
                        var data = unpack(r.Result);
                        if (data != null)
                        {
                            // Employee is filled in place rather than returned, and the reader is
                            // released once ToObject finishes.
                            var StreamObj = StreamingManagerReuse.Create(CompanyId, 0, data);
                            StreamObj.ToObject(Employee);
                            StreamObj.Release();
                            Err = ErrorCodes.Succes;
                        }
                        else
                            Err = _LastError;
                    }
                    tcs.TrySetResult(Err);
                }
                , TaskContinuationOptions.None).OnThrow(ex =>
                {
                    // This handler completes the same source with NetworkError. Because
                    // TrySetResult does nothing if a result is already set, the second completion
                    // cannot throw.
                    _LastError = ErrorCodes.NetworkError;
                    tcs.TrySetResult(ErrorCodes.NetworkError);
                });
            return tcs.Task;
        }
    }
}
