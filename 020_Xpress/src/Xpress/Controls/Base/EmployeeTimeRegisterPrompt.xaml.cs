/*
 * A dialog where an employee clocks in or out by typing a password. Both button handlers follow
 * the same path: read this computer's settings, build a time service from the shared HttpClient,
 * the configured company and the password, call StartTime or StopTime, then show localized success
 * or error text in the response block. A non-empty password is cleared after each attempt. An
 * empty password only raises a warning dialog. A failed call closes the window and rethrows. The
 * HttpClient made in the constructor is disposed in the close-button handler.
 */
using Xpress.Models;
using System;
using System.Net.Http;
using System.Windows;
using CurioTimeApi;
using Helpers;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using WPFLocalizeExtension.Engine;

namespace Xpress.Controls.Base;

public partial class EmployeeTimeRegisterPrompt : Window
{
    /// <summary>
    /// Supplies the config (register type, company) and the computer settings list that both click
    /// handlers read.
    /// </summary>
    private MainControlViewModel _vm;
    /// <summary>
    /// One client per window, shared by every service object that the click handlers create.
    /// </summary>
    private readonly HttpClient _httpClient;
    
    public EmployeeTimeRegisterPrompt(MainControlViewModel vm)
    {
        InitializeComponent();
        _vm = vm;
        _httpClient = new HttpClient();
        // Focus is set on Loaded, so the password box gets keyboard focus once the window is
        // shown.
        Loaded += EmployeeTimeRegisterPrompt_Loaded;

    }

    public void EmployeeTimeRegisterPrompt_Loaded(object sender, RoutedEventArgs routedEventArgs)
    {
        Password.Focus();
    }

    private void btnClose_Click(object sender, RoutedEventArgs e)
    {
        // The client is disposed here, so no further clock-in or clock-out can run through this
        // window after it closes.
        _httpClient.Dispose();
        response.Visibility= Visibility.Collapsed;
        DialogResult = false;
        Close();
    }

    private async void LogIn_OnClick(object sender, RoutedEventArgs e)
    {
        var posSettings = _vm.ComputerList.getComputerSettings();
        var password = Password.Text;

        if (string.IsNullOrEmpty(password) == false)
        {
            // If the register type doesn't match, no request is sent and no message is shown, but
            // the password is still cleared below.
            if (_vm.Config.EmployeeTimeRegisterType == "Curio")
            {
                try
                {
                    var server = _vm.Config.CurioCompany;
                    var service = new CurioTimeApi.CurioTime(_httpClient, server, password);
                    var result = string.Empty;
                    // The project flag and name are sent only when the flag is set and the name is
                    // non-empty. For example, a true flag with an empty name falls back to
                    // StartTime(false, "").
                    if (posSettings.CurioProjects && string.IsNullOrEmpty(posSettings.CurioProjectName) == false)
                        result = await service.StartTime(posSettings.CurioProjects, posSettings.CurioProjectName);
                    else
                        result = await service.StartTime(false, "");

                    // Only the exact string "ok" counts as success. Any other result is appended
                    // after the localized error text, so "denied" shows as "<error text> denied".
                    if (result == "ok")
                    {
                        response.Text =
                            LocalizeDictionary.Instance.GetLocalizedObject("EmployeeTimeLogInSuccess", null, LocalizeDictionary.Instance.Culture).ToString();
                        response.Visibility = Visibility.Visible;
                        
                    }
                    else
                    {
                        response.Text =
                            LocalizeDictionary.Instance.GetLocalizedObject("EmployeeTimeError", null, LocalizeDictionary.Instance.Culture).ToString() + 
                            " " + result;
                        response.Visibility=Visibility.Visible;
                    }
                
                }
                catch (Exception ex)
                {
                    // The window closes before the rethrow. The new exception carries only
                    // ex.Message, not the inner exception or its stack.
                    Close();
                    throw new Exception ("Employee LoginOnclick - error: " + ex.Message);
                }
                    
            }
            // The password is cleared whatever the outcome, so each punch needs the password typed
            // again.
            Password.Clear();
        }
        else
        {
            new DialogPrompt(LocalizeDictionary.Instance.GetLocalizedObject("EmployeeTimeError", null, LocalizeDictionary.Instance.Culture).ToString(), MessageType.Warning, MessageButtons.Ok).ShowDialog();
        }

    }
    
    /// <summary>
    /// Mirrors LogIn_OnClick but calls StopTime and shows the log-out success text.
    /// </summary>
    private async void LogOut_OnClick(object sender, RoutedEventArgs e)
    {
        
        var posSettings = _vm.ComputerList.getComputerSettings();
        var password = Password.Text;

        if (string.IsNullOrEmpty(password) == false)
        {
            if (_vm.Config.EmployeeTimeRegisterType == "Curio")
            {
                try
                {
                    var server = _vm.Config.CurioCompany;
                    var service = new CurioTimeApi.CurioTime(_httpClient, server, password);
                    var result = string.Empty;
                    // Uses the same rule as log-in: project data is sent only when the flag is set
                    // and the name is non-empty.
                    if (posSettings.CurioProjects && string.IsNullOrEmpty(posSettings.CurioProjectName) == false)
                        result = await service.StopTime(posSettings.CurioProjects, posSettings.CurioProjectName);
                    else
                        result = await service.StopTime(false, "");

                    if (result == "ok")
                    {
                        response.Text =
                            LocalizeDictionary.Instance.GetLocalizedObject("EmployeeTimeLogOutSuccess", null, LocalizeDictionary.Instance.Culture).ToString();
                        response.Visibility = Visibility.Visible;
                        
                    }
                    else
                    {
                        response.Text =
                            LocalizeDictionary.Instance.GetLocalizedObject("EmployeeTimeError", null, LocalizeDictionary.Instance.Culture).ToString() + 
                            " " + result;
                        response.Visibility = Visibility.Visible;
                        
                    }
                
                }
                catch (Exception ex)
                {
                    // Closes, then rethrows with only the original message, as the log-in handler
                    // does.
                    Close();     
                    throw new Exception ("Employee LogOutOnclick - error: " + ex.Message);
                }
                    
            }
            Password.Clear();
        }
        else
        {
            new DialogPrompt(LocalizeDictionary.Instance.GetLocalizedObject("EmployeeTimeError", null, LocalizeDictionary.Instance.Culture).ToString(), MessageType.Warning, MessageButtons.Ok).ShowDialog();
        }

    }
}
