/*
 * Drives a payment terminal through one request at a time over a socket link. The constructor
 * builds the channel, datalink, context and Integra object. Each public request method subscribes
 * handlers, sends one request, then waits for a reply. The wait and the replies meet in the shared
 * taskCompletionSource field: a request method replaces it before sending, and responseHandler or
 * channelHandler completes it. AwaitReplyOrTimeout hands that result, or a TIMEOUT dictionary
 * after 150 seconds, to the caller's callback, and the request method then stops the context and
 * disposes the channel.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FennoRio;

namespace PlanetPayApi
{
    public class PlanetPayTerminal
    {
        /// <summary>
        /// Only its token is used, by the 150 second delay; cancelling it through
        /// DisconnectWithMyChannel makes a pending wait take the timeout branch.
        /// </summary>
        private readonly CancellationTokenSource cts = new CancellationTokenSource();
        private ChannelSocketClient myChannel;
        /// <summary>
        /// Added to integra.statusUpdateHandler at each request, so set it before calling a request
        /// method; adding a null delegate subscribes nothing.
        /// </summary>
        public StatusUpdateHandler myHandler;
        private DatalinkStxEtxCrcSendAckSeqCounter myDatalink;
        private CommunicationContext myContext;
        private Integra integra;
        private List<ResponseData> respData;
        public bool globalBool;
        /// <summary>
        /// Each request method replaces this before sending, and responseHandler or channelHandler
        /// completes it; its result is what AwaitReplyOrTimeout gives the callback.
        /// </summary>
        private TaskCompletionSource<Dictionary<string, string>> taskCompletionSource;

        public PlanetPayTerminal(string Address, string port)
        {
            // The port is checked before the address, so when both are empty the port message
            // wins; any failure, including one from the FennoRio constructors, is rethrown as a
            // plain Exception carrying only the original message.
            try
            {
                if (string.IsNullOrEmpty(port)) { throw new ArgumentException("POS Port is null or empty"); }

                int portNumber;
                // A port such as "8080" parses; "80a" or a number beyond int range throws here.
                if (!int.TryParse(port, out portNumber)) { throw new ArgumentException("Invalid port number."); }

                if (string.IsNullOrEmpty(Address)) { throw new ArgumentException("POS Address is null or empty"); }

                myChannel = new ChannelSocketClient(Address, portNumber, 30);
                myDatalink = new DatalinkStxEtxCrcSendAckSeqCounter();
                myContext = new CommunicationContext(myChannel, myDatalink);
                integra = new Integra(myContext);
            }
            catch (Exception ex)
            {
                throw new Exception($"PlanetPayTerminal - constructor error: {ex.Message}");
            }
        }

        public void Disconnect() { myContext.stop(); }
        /// <summary>
        /// Cancelling the token ends the delay in AwaitReplyOrTimeout early, so a pending request
        /// reports TIMEOUT instead of waiting the full 150 seconds.
        /// </summary>
        public void DisconnectWithMyChannel() { cts.Cancel(); }

        public async Task PayAsync(double amount, string requestRef, string requesterLocationId, Action<Dictionary<string, string>> callback)
        {
            respData = new List<ResponseData>();
            taskCompletionSource = new TaskCompletionSource<Dictionary<string, string>>();

            integra.statusUpdateHandler += myHandler;
            integra.responseUpdateHandler += responseHandler;
            integra.channelStatusListener += channelHandler;

            // The sign only picks the request type and the amount is sent unsigned: -12.5 becomes
            // a RefundRequest with Amount "12.5", and zero also goes to RefundRequest.
            Dictionary<string, string> options = new Dictionary<string, string>
            {
                { "Amount", Math.Abs(amount).ToString() },
                { "RequesterTransRefNum", requestRef },
                { "RequesterLocationId", requesterLocationId }
            };

            dynamic req;
            if (amount > 0.00) req = new SaleRequest(options);
            else req = new RefundRequest(options);

            // The error is only logged and the method waits either way, so a request that failed
            // to send ends in the timeout result unless a handler fires.
            ErrorType err = integra.sendRequest(req, out int _);
            Console.WriteLine($"Error with integra sendReq: {err}");
            if (err != ErrorType.None) { Console.WriteLine("shiiiiii"); }

            try
            {
                await AwaitReplyOrTimeout(requestRef, callback);
            }
            catch (Exception ex)
            {
                throw new Exception($"Error while waiting for task to complete: {ex.Message}");
            }
            finally
            {
                // Runs after the callback or a failure, so the context is stopped and the channel
                // disposed however the wait ends.
                Disconnect();
                myChannel.Dispose();
            }
        }

        // Hands the terminal's answer to the callback, or a TIMEOUT result when none comes within
        // 150 seconds.
        private async Task AwaitReplyOrTimeout(string requestRef, Action<Dictionary<string, string>> callback)
        {
            int timeoutMilliseconds = 150000;
            // WhenAny yields whichever task finishes first, and only the completion source itself
            // counts as a reply, so a delay that elapses or is cancelled leads to TIMEOUT.
            if (await Task.WhenAny(taskCompletionSource.Task, Task.Delay(timeoutMilliseconds, cts.Token)) == taskCompletionSource.Task)
            {
                // Task completed within the timeout
                Dictionary<string, string> response = await taskCompletionSource.Task;
                callback(response);
            }
            else
            {
                // Timeout occurred, call the callback with "TIMEOUT"
                Dictionary<string, string> dictionary = new Dictionary<string, string>
                {
                    { "Result", "TIMEOUT" },
                    { "ResultReason", "TIMEOUT" },
                    { "requestRef", requestRef }
                };
                callback(dictionary);
            }
        }

        public async Task InfoRequest(string requestRef, Action<Dictionary<string, string>> callback)
        {
            taskCompletionSource = new TaskCompletionSource<Dictionary<string, string>>();

            integra.statusUpdateHandler += myHandler;
            integra.responseUpdateHandler += responseHandler;
            integra.channelStatusListener += channelHandler;

            Dictionary<string, string> options = new Dictionary<string, string>
            {
                { "RequesterTransRefNum", requestRef }
            };
            InfoRequest request = new InfoRequest(options);
            // If the options fail validation, nothing is sent and the callback is never called,
            // but the connection is still closed.
            if (request.validateOptions())
            {
                ErrorType err = integra.sendRequest(request, out _);
                Console.WriteLine($"Error with integra sendReq: {err}");
                if (err != ErrorType.None) { Console.WriteLine("shiiiiii"); }

                // Exceptions from the wait, including ones thrown by the callback, are swallowed
                // here, whereas PayAsync rethrows them wrapped.
                try
                {
                    // This wait ends when a response or channel event completes the task, or after
                    // the same 150 second limit that PayAsync uses.
                    await AwaitReplyOrTimeout(requestRef, callback);
                }
                catch (Exception) { return; }
                finally
                {
                    Disconnect();
                    myChannel.Dispose();
                }
            }
            else
            {
                Disconnect();
                myChannel.Dispose();
            }
        }

        /// <summary>
        /// Sends an InfoRequest that adds EftType and the location to the reference; with invalid
        /// options no request is sent and the callback is not called.
        /// </summary>
        public async Task HandleTimeoutAsync(string requestRef, string requesterLocationId, Action<Dictionary<string, string>> callback)
        {
            taskCompletionSource = new TaskCompletionSource<Dictionary<string, string>>();

            // Attach event handlers
            integra.statusUpdateHandler += myHandler;
            integra.responseUpdateHandler += responseHandler;
            integra.channelStatusListener += channelHandler;

            Dictionary<string, string> options = new Dictionary<string, string>
            {
                { "EftType", "EftData" },
                { "RequesterTransRefNum", requestRef },
                { "RequesterLocationId", requesterLocationId }
            };

            InfoRequest request = new InfoRequest(options);
            if (request.validateOptions())
            {
                ErrorType err = integra.sendRequest(request, out _);
                Console.WriteLine($"Error with integra sendReq: {err}");
                if (err != ErrorType.None) { Console.WriteLine("shiiiiii"); }

                // This wait ends when a response or channel event completes the task, or after
                // the same 150 second limit that PayAsync uses.
                await AwaitReplyOrTimeout(requestRef, callback);
            }

            // Reached after the wait or when validation fails; an exception from the wait skips
            // these calls because there is no finally.
            Disconnect();
            myChannel.Dispose();
        }

        /// <summary>
        /// Sends an ActivateRequest under a fixed reference number, ignores the send result, and
        /// reports the reply or TIMEOUT under that same reference.
        /// </summary>
        public async Task Activate(Action<Dictionary<string, string>> callback)
        {
            respData = new List<ResponseData>();
            taskCompletionSource = new TaskCompletionSource<Dictionary<string, string>>();
            integra.statusUpdateHandler += myHandler;
            integra.responseUpdateHandler += responseHandler;
            integra.channelStatusListener += channelHandler;
            Dictionary<string, string> dictionary = new Dictionary<string, string>
            {
                { "RequesterTransRefNum", "202205232933-13" }
            };
            ActivateRequest request = new ActivateRequest(dictionary);
            integra.sendRequest(request, out _);

            try
            {
                await AwaitReplyOrTimeout("202205232933-13", callback);
            }
            finally
            {
                Disconnect();
                myChannel.Dispose();
            }
        }

        private void responseHandler(Response response)
        {
            // Completes the current wait with the response's option dictionary, which
            // AwaitReplyOrTimeout passes unchanged to the callback.
            taskCompletionSource.SetResult(response.getOptions());
        }

        private void channelHandler(ChannelEvent channelEvent)
        {
            // Any option value equal to "3", under whatever key, ends the wait with a fixed
            // dictionary whose three entries hold the same marker string.
            if (channelEvent.getOptions().ContainsValue("3"))
            {
                // Return channel error.
                Dictionary<string, string> dictionary = new Dictionary<string, string>
                {
                    { "Result", "obbosí" },
                    { "ResultReason", "obbosí" },
                    { "requestRef", "obbosí" }
                };
                taskCompletionSource.SetResult(dictionary);
            }
        }
    }
}
