/*
 * Handles GameSparks authentication by device ID, by email and password, and by Facebook access
 * token. It also handles email registration, and password recovery and reset, which are sent as
 * script data on an authentication request. A successful login stores the user ID here and on
 * NetworkManager.Instance, copies a shortened display name into PlayerPrefs, records whether the
 * email route was used, and saves the server's AppVersion string. IsAppUpdateAvailable later
 * compares that string with the local application version. Results go back either through
 * NetworkManager's success and failure methods or through a caller's callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;

public class GamesparksLogin
{
    /// <summary>
    /// Set by each successful login; IsYou compares IDs against it.
    /// </summary>
    public string UserID;
    /// <summary>
    /// Set true only after LoginWithEmail succeeds; the device and Facebook logins set it back to
    /// false.
    /// </summary>
    public bool IsMCAccount = false;

    /// <summary>
    /// Stays null until a login response carries AppVersion in its ScriptData. While it is empty,
    /// IsAppUpdateAvailable returns false.
    /// </summary>
    public string AppVersionServer;


    //Auth.
    public void LoginWithDeviceId()
    {
        // Device authentication takes no credentials. The outcome goes only to NetworkManager's
        // LoginSuccessful or LoginFailed; there is no callback.
        new DeviceAuthenticationRequest()
            .Send((response) => {
                if (!response.HasErrors)
                {
                    UserID = response.UserId;
                    NetworkManager.Instance.UserID = UserID;
                    setUsername(response);
                    IsMCAccount = false;
                    if (response.ScriptData != null && response.ScriptData.ContainsKey("AppVersion"))
                    {
                        AppVersionServer = response.ScriptData.GetString("AppVersion");
                    }
                    NetworkManager.Instance.LoginSuccessful();
                    Debug.Log("Device ID login successful!");
                }
                else
                {
                    Debug.LogError("Could not connect to GS" + response.Errors);

                    NetworkManager.Instance.LoginFailed();
                }
            });
    }
    /// <summary>
    /// Registers with the email as the GameSparks user name. The display name comes from the
    /// PlayerPrefs "UserName" key or, when that is empty, from the text before the first '@'. An
    /// email with no '@' is used whole.
    /// </summary>
    public void RegisterWithEmail(string email, string password, Action<bool> Callback)
    {
        string username = PlayerPrefs.GetString("UserName", string.Empty);
        if (string.IsNullOrEmpty(username))
        {
            username = email.Split('@')[0];
        }
        new RegistrationRequest().SetUserName(email)
            .SetPassword(password)
            .SetDisplayName(username)
        .Send((response) => {
            // Success here does not log in or set UserID. A failure calls both the callback and
            // NetworkManager.LoginFailed.
            if (!response.HasErrors)
            {
                Callback(true);
                Debug.Log("Device ID login successful!");
            }
            else
            {
                Callback(false);
                NetworkManager.Instance.LoginFailed();
            }
        });
    }
    /// <summary>
    /// With no callback, the result goes to NetworkManager's LoginSuccessful or LoginFailed. With a
    /// callback, only the callback is told, so the caller must drive whatever follows the login.
    /// </summary>
    public void LoginWithEmail(string email, string password, Action<bool> Callback = null)
    {
        new AuthenticationRequest().SetUserName(email)
           .SetPassword(password)
        .Send((response) => {
            if (!response.HasErrors)
            {
                UserID = response.UserId;
                NetworkManager.Instance.UserID = UserID;
                setUsername(response);
                IsMCAccount = true;
                if (response.ScriptData != null && response.ScriptData.ContainsKey("AppVersion"))
                {
                    AppVersionServer = response.ScriptData.GetString("AppVersion");
                }
                if (Callback == null)
                {
                    NetworkManager.Instance.LoginSuccessful();
                }
                else
                {
                    Callback(true);
                }
                Debug.Log("Email login successful!");
            }
            else
            {
                Debug.LogError("Error Authenticating Player...");
                if (Callback == null)
                {
                    NetworkManager.Instance.LoginFailed();
                }
                else
                {
                    Callback(false);
                }
            }
        });
    }
    /// <summary>
    /// Sends an AuthenticationRequest whose script data carries the action
    /// "passwordRecoveryRequest". The server script's outcome is read from the error list as well:
    /// an "action" of "complete" counts as success even though the response has errors.
    /// </summary>
    public void RequestPasswordRecovery(string email, string password, Action<bool> Callback)
    {
        GSRequestData scriptData = new GSRequestData();
        scriptData.Add("action", "passwordRecoveryRequest");
        scriptData.Add("email", email);
        new AuthenticationRequest().SetUserName(email).SetPassword(password)
            .SetScriptData(scriptData)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Callback(true);
                    Debug.Log("RequestPasswordRecovery successful!");
                }
                else if (response.Errors.ContainsKey("action") && response.Errors.GetString("action") == "complete")
                {
                    Callback(true);
                    Debug.Log("RequestPasswordRecovery successful!");
                }
                else
                {
                    Callback(false);
                    Debug.LogError("Error RequestPasswordRecovery...");
                    Debug.LogError(response.Errors.JSON);
                }
            });
    }


    /// <summary>
    /// Follows the same pattern as RequestPasswordRecovery, with the action "resetPassword" plus
    /// the reset token and the new password in script data. An "action" error of "complete" is also
    /// treated as success.
    /// </summary>
    public void RequestPasswordReset(string email, string password, string token, string newPassword, Action<bool> Callback)
    {
        GSRequestData scriptData = new GSRequestData();
        scriptData.Add("action", "resetPassword");
        scriptData.Add("token", token);
        scriptData.Add("password", newPassword);
        new AuthenticationRequest().SetUserName(email).SetPassword(password)
            .SetScriptData(scriptData)
            .Send((response) =>
            {
                if (!response.HasErrors)
                {
                    Callback(true);
                    Debug.Log("RequestPasswordReset successful!");
                }
                else if (response.Errors.ContainsKey("action") && response.Errors.GetString("action") == "complete")
                {
                    Callback(true);
                    Debug.Log("RequestPasswordReset successful!");
                }
                else
                {
                    Callback(false);
                    Debug.LogError("Error RequestPasswordReset...");
                    Debug.LogError(response.Errors.JSON);
                }
            });
    }


    public void LoginWithFB(string accessToken, string titleId)
    {
        // Connects with a Facebook access token. Success and failure are reported through
        // NetworkManager's Facebook-specific methods rather than the general login ones, and on
        // failure each error key and value is logged.
        new FacebookConnectRequest().SetSwitchIfPossible(true).SetAccessToken(accessToken).
             Send((response) =>
             {
                 if (!response.HasErrors)
                 {
                     UserID = response.UserId;
                     NetworkManager.Instance.UserID = UserID;
                     setUsername(response);
                     IsMCAccount = false;
                     if (response.ScriptData != null && response.ScriptData.ContainsKey("AppVersion"))
                     {
                         AppVersionServer = response.ScriptData.GetString("AppVersion");
                     }
                     NetworkManager.Instance.LoginWithFBSuccessful();
                     Debug.Log("FB login successful!");
                 }
                 else
                 {
                     // extract the error data
                     var errors = response.Errors.BaseData;
                     Debug.LogError("Authentification error:");
                     foreach (var error in errors)
                     {
                         Debug.LogError(error.Key + " : " + error.Value);

                     }

                     NetworkManager.Instance.LoginWithFBFailed();
                 }
             });
    }

    /// <summary>
    /// Uses exact string comparison, so before any login (UserID null) only a null id matches.
    /// </summary>
    public bool IsYou(string id)
    {
        if (id == UserID)
            return true;
        return false;
    }
    /// <summary>
    /// Compares dotted numeric versions part by part, up to three parts. Local "1.4.2" against
    /// server "1.5.0" gives true on the second part, and server "1.4.10" gives true because parts
    /// are compared as integers. An equal or lower server version gives false, as does any
    /// non-numeric part, whose int.Parse exception is caught.
    /// </summary>
    public bool IsAppUpdateAvailable()
    {
        try
        {
            if (String.IsNullOrEmpty(AppVersionServer))
            {
                Debug.LogError("appVersionServer null or empty");
                return false;
            }
            bool _appUpdateAvailable = false;
            var _appVersionLocal = (Application.version.Split('.'));
            var _intArrayLocal = Array.ConvertAll(_appVersionLocal, s => int.Parse(s));
            var _appVersionServer = (AppVersionServer.Split('.'));
            var _intArrayServer = Array.ConvertAll(_appVersionServer, s => int.Parse(s));
            if (_intArrayServer[0] > _intArrayLocal[0])
            {
                _appUpdateAvailable = true;
            }
            else if (_intArrayServer.Length >= 2 && _intArrayLocal.Length >= 2
               && _intArrayServer[0] == _intArrayLocal[0] && _intArrayServer[1] > _intArrayLocal[1])
            {
                _appUpdateAvailable = true;
            }
            else if (_intArrayServer.Length >= 3 && _intArrayLocal.Length >= 3
                     && _intArrayServer[0] == _intArrayLocal[0] && _intArrayServer[1] == _intArrayLocal[1] && _intArrayServer[2] > _intArrayLocal[2])
            {
                _appUpdateAvailable = true;
            }
            return _appUpdateAvailable;
        }
        catch (Exception e)
        {
            Debug.LogError("appVersionServer exception!");
            Debug.LogException(e);
            return false;
        }
    }

    /// <summary>
    /// Stores the display name in PlayerPrefs "UserName", cut to its first 10 characters. A null or
    /// empty name leaves the stored value unchanged. RegisterWithEmail reads this same key.
    /// </summary>
    private void setUsername(AuthenticationResponse response)
    {
        if (!string.IsNullOrEmpty(response.DisplayName))
        {
            if (response.DisplayName.Length <= 10)
            {
                PlayerPrefs.SetString("UserName", response.DisplayName);
            }
            else
            {
                PlayerPrefs.SetString("UserName", response.DisplayName.Remove(10));
            }
        }
    }



}
