/*
 * Wraps a JSON-RPC 2.0 time-tracking service in three async calls. LoginAsync trades the company
 * database name and password for a session token. StartTime and StopTime each log in again before
 * posting a ct.startTime or ct.stopTime request that carries that token. Every request goes
 * through SendRequestAsync, which POSTs to one fixed endpoint and reads the reply into
 * CurioResponse. Failures never reach callers as exceptions; they surface as a null token or a
 * readable status string.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace CurioTimeApi;

public class CurioTime
{
    /// <summary>
    /// Supplied by the caller; this class only posts through it and never disposes it.
    /// </summary>
    private readonly HttpClient _httpClient;
    private readonly string _curioCompany;
    private readonly string _password;

    /// <summary>
    /// Every request, login included, is posted to this single endpoint; the method name inside the
    /// body selects the operation.
    /// </summary>
    private readonly string _baseUrl = "https://api.curiooffice.com/coapi.json";

    public CurioTime(HttpClient httpClient, string curioCompany, string password)
    {
        _httpClient = httpClient;
        _curioCompany = curioCompany;
        _password = password;
    }

    public async Task<string> LoginAsync()
    {
        // The verbatim identifier @params serializes as the JSON key "params", which C# could not
        // otherwise use as a member name.
        var loginRequest = new
                           {
                               jsonrpc = "2.0",
                               method = "user.auth",
                               @params = new
                                         {
                                             db = _curioCompany,
                                             password = _password
                                         },
                               id = 1
                           };

        var curioResponse = await SendRequestAsync<CurioResponse>(loginRequest);
        // A null response (any transport or parse failure) or an empty token both fall through to
        // null, so callers only need one emptiness check.
        if (!string.IsNullOrEmpty(curioResponse?.Result?.Token))
        {
            return curioResponse.Result.Token;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Logs in on every call rather than reusing a token, so each start costs two HTTP round trips.
    /// </summary>
    public async Task<string> StartTime(bool CurioProjects = false, string CurioProjectName = "")
    {
        var sessionToken = await LoginAsync();

        if (string.IsNullOrEmpty(sessionToken))
        {
            return "Login failed";
        }

        object requestBody;
        // The two bodies differ only in comment: the project name when CurioProjects is true,
        // otherwise an empty string; project and task are always 0.
        if (CurioProjects)
        {
            requestBody = new
                          {
                              jsonrpc = "2.0",
                              method = "ct.startTime",
                              @params = new
                                        {
                                            session = sessionToken,
                                            project = 0,
                                            task = 0,
                                            comment = CurioProjectName.ToString()
                                        },
                              id = 5
                          };
        }
        else
        {
            requestBody = new
                          {
                              jsonrpc = "2.0",
                              method = "ct.startTime",
                              @params = new
                                        {
                                            session = sessionToken,
                                            project = 0,
                                            task = 0,
                                            comment = ""
                                        },
                              id = 5
                          };
        }

        var startTimeResponse = await SendRequestAsync<CurioResponse>(requestBody); // Sending the request

        // Success needs a parsed reply, Status 0 and no Error text.
        if (startTimeResponse != null && startTimeResponse.Result?.Status == 0 && string.IsNullOrEmpty(startTimeResponse.Result.Error))
        {
            // Compared in lower case but returned as received, so "OK" comes back as "OK"; a null
            // Message yields "Start time successful, message: ".
            if (startTimeResponse.Result.Message?.ToLower() == "ok")
            {
                return startTimeResponse.Result.Message;
            }
            else
            {
                return $"Start time successful, message: {startTimeResponse.Result.Message}";
            }
        }

        if (!string.IsNullOrEmpty(startTimeResponse?.Result?.Error))
        {
            return $"Error starting time: {startTimeResponse.Result.Error}";
        }

        // Reached when the reply is null, or Status is nonzero with no Error text.
        return "Unknown error starting time";
    }

    public async Task<string> StopTime(bool CurioProjects = false, string CurioProjectName = "")
    {
        var sessionToken = await LoginAsync();

        if (string.IsNullOrEmpty(sessionToken))
        {
            return "Login failed";
        }

        object requestBody;
        if (CurioProjects)
        {
            requestBody = new
                          {
                              jsonrpc = "2.0",
                              method = "ct.stopTime",
                              @params = new
                                        {
                                            session = sessionToken,
                                            project = 0,
                                            task = 0,
                                            comment = CurioProjectName.ToString()
                                        },
                              id = 5
                          };
        }
        else
        {
            requestBody = new
                          {
                              jsonrpc = "2.0",
                              method = "ct.stopTime",
                              @params = new
                                        {
                                            session = sessionToken,
                                            project = 0,
                                            task = 0,
                                            comment = ""
                                        },
                              id = 5
                          };
        }

        var startTimeResponse = await SendRequestAsync<CurioResponse>(requestBody); // Sending the request

        // Unlike start, success here also requires Out to equal the literal string "null", and the
        // method returns its own "ok" rather than the server's Message.
        if (startTimeResponse != null && startTimeResponse.Result?.Status == 0 && string.IsNullOrEmpty(startTimeResponse.Result.Error) &&
            startTimeResponse.Result.Out == "null")
        {
            return "ok";
        }

        if (!string.IsNullOrEmpty(startTimeResponse?.Result?.Error))
        {
            return $"Error stopping time: {startTimeResponse.Result.Error}";
        }

        // A null reply also lands here, since its Out reads as null, which differs from "null",
        // giving "Error stopping time: " with nothing after the colon.
        if (startTimeResponse?.Result?.Out != "null")
        {
            return $"Error stopping time: {startTimeResponse?.Result?.Out}";
        }

        // Only reached when Out is "null" and Error is empty but Status is nonzero.
        return "Unknown error stopping time";
    }

    /// <summary>
    /// Returns default, null for CurioResponse, on any failure, so callers must treat null as "no
    /// usable reply".
    /// </summary>
    private async Task<T?> SendRequestAsync<T>(object body)
    {
        try
        {
            var jsonContent = new StringContent(JsonSerializer.Serialize(body), Encoding.UTF8, "application/json");
            var response    = await _httpClient.PostAsync(_baseUrl, jsonContent);

            // Throws on a non-2xx status, which the catch below turns into a null result.
            response.EnsureSuccessStatusCode();

            // ReadFromJsonAsync uses web defaults, so lowercase JSON keys like "result" and
            // "token" bind to the PascalCase properties.
            return await response.Content.ReadFromJsonAsync<T>();
        }
        catch (Exception)
        {
            return default;
        }
    }
}

/// <summary>
/// One flat shape for every reply; each call fills only the fields it returns, leaving the rest
/// null or 0.
/// </summary>
public class CurioResult
{
    public int Status { get; set; }

    public string Error { get; set; }
    public string Uid { get; set; }
    public string Token { get; set; }
    public string SessionId { get; set; }
    public string Message { get; set; }
    public string Out { get; set; } // For stop time response
}

/// <summary>
/// Id is deserialized but never compared with the id sent in the request.
/// </summary>
public class CurioResponse
{
    public string Jsonrpc { get; set; }
    public CurioResult Result { get; set; }
    public int Id { get; set; }
}
