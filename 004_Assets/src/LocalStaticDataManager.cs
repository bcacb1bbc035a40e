/*
 * Persists small pieces of app state as files in a StaticData folder: a data version string, the
 * static data text, user data and social login data. Version and static data each use one of two
 * files depending on DataFormat: BINARY uses one file, and every other format uses the JSON file.
 * Version, user data and social data are cached in memory after their first read. Each of their
 * setters writes the file and updates the cache together, so reads of these values after a set
 * come from memory. The user and social records are created empty on first access if their files
 * are missing.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Newtonsoft.Json;
using JaltaBex.Shared.Dto.Request;
using JaltaBex.Shared.Bl;
using JaltaBex.Shared.Dto.Entity;

/// <summary>
/// User record serialized as JSON into user_data.etgd; its signature field is read and written by
/// GetUserDataToken and SetUserDataToken.
/// </summary>
public class LocalUserData
{
    public string guestId { get; set; }
    public string signature { get; set; }
    public string language { get; set; }
    public string country { get; set; }
}

/// <summary>
/// Login identifier and token for one social network, stored inside LocalSocialData.
/// </summary>
public class SocialAuthData
{
    public string socialId { get; set; }
    public string socialToken { get; set; }
}

/// <summary>
/// Serialized as JSON into social_data.etgd, with entries keyed by SocialType.
/// </summary>
public class LocalSocialData
{
    public Dictionary<SocialType, SocialAuthData> socials { get; set; }
}


public class LocalStaticDataManager
{
    const string DIRECTORY = "StaticData";
    const string VERSION_FILE_NAME = "version.etgd";
    const string VERSION_JSON_FILE_NAME = "version_json.etgd";
    const string STATIC_DATA_FILE_NAME = "static_data.etgd";
    const string STATIC_DATA_JSON_FILE_NAME = "static_data_json.etgd";
    const string USER_DATA_FILE_NAME = "user_data.etgd";
    const string SOCIAL_DATA_FILE_NAME = "social_data.etgd";

    string _directoryPath;
    string _versionJsonFilePath;
    string _versionFilePath;
    string _staticDataFilePath;
    string _staticDataJsonFilePath;
    string _userDataFilePath;
    string _socialDataFilePath;

    LocalUserData _localUserData;
    LocalSocialData _localSocialData;

    LocalManager _localManager;

    /// <summary>
    /// Caches for the two version files; null means the file has not been read yet or was missing.
    /// </summary>
    string _version;
    string _versionJson;

    public LocalStaticDataManager(LocalManager localManager)
    {
        _localManager = localManager;
        _directoryPath = _localManager.rootPath + _localManager.separator + DIRECTORY + _localManager.separator;

        _versionFilePath = _directoryPath + VERSION_FILE_NAME;
        _versionJsonFilePath = _directoryPath + VERSION_JSON_FILE_NAME;

        _staticDataFilePath = _directoryPath + STATIC_DATA_FILE_NAME;
        _staticDataJsonFilePath = _directoryPath + STATIC_DATA_JSON_FILE_NAME;

        _userDataFilePath = _directoryPath + USER_DATA_FILE_NAME;
        _socialDataFilePath = _directoryPath + SOCIAL_DATA_FILE_NAME;
    }


    public string GetVersion(DataFormat dataFormat)
    {
        if (dataFormat == DataFormat.BINARY)
        {
            // A missing file leaves the cache null, so the file is checked again on the next call.
            if (_version == null)
            {
                if (_localManager.CheckPathFile(_versionFilePath))
                {
                    _version = File.ReadAllText(_versionFilePath);
                }
            }
            return _version;
        }
        else
        {
            if (_versionJson == null)
            {
                if (_localManager.CheckPathFile(_versionJsonFilePath))
                {
                    _versionJson = File.ReadAllText(_versionJsonFilePath);
                }
            }
            return _versionJson;
        }
    }

    public void SetVersion(string version, DataFormat dataFormat)
    {
        if (dataFormat == DataFormat.BINARY)
        {
            // Creates the folder and file if needed, then overwrites the file and refreshes the
            // cache.
            _localManager.CheckPathFile(_versionFilePath, true);
            File.WriteAllText(_versionFilePath, version);
            _version = version;
        }
        else
        {
            _localManager.CheckPathFile(_versionJsonFilePath, true);
            File.WriteAllText(_versionJsonFilePath, version);
            _versionJson = version;
        }
    }

    /// <summary>
    /// Not cached: each call reads the whole file again, and null is returned when the file is
    /// missing.
    /// </summary>
    public string GetStaticData(DataFormat dataFormat)
    {
        string staticData = null;
        if (dataFormat == DataFormat.BINARY)
        {
            if (_localManager.CheckPathFile(_staticDataFilePath))
            {
                staticData = File.ReadAllText(_staticDataFilePath);
            }
        }
        else
        {
            if (_localManager.CheckPathFile(_staticDataJsonFilePath))
            {
                staticData = File.ReadAllText(_staticDataJsonFilePath);
            }
        }
        return staticData;
    }

    public void SetStaticData(string staticData, DataFormat dataFormat)
    {
        if (dataFormat == DataFormat.BINARY)
        {
            _localManager.CheckPathFile(_staticDataFilePath, true);
            File.WriteAllText(_staticDataFilePath, staticData);
        }
        else
        {
            _localManager.CheckPathFile(_staticDataJsonFilePath, true);
            File.WriteAllText(_staticDataJsonFilePath, staticData);
        }
    }



    /// <summary>
    /// Creates and saves an empty record when no file exists. If the file fails to parse, an empty
    /// record is returned.
    /// </summary>
    public LocalUserData GetUserData()
    {
        // Loaded at most once. Later calls, and calls after SetUserData, return the cached object,
        // so changes made to it are shared by all callers.
        if (_localUserData == null)
        {
            if (_localManager.CheckPathFile(_userDataFilePath))
            {
                string serialized = File.ReadAllText(_userDataFilePath);
                try
                {
                    _localUserData = JsonConvert.DeserializeObject<LocalUserData>(serialized);
                }
                catch
                {
                    Debug.LogError("LocalUserData DeserializeObject failed");
                    _localUserData = new LocalUserData();
                }
            }
            else
            {
                // SetUserData writes the empty record and also fills the cache.
                SetUserData(new LocalUserData());
            }
        }

        return _localUserData;
    }

    public void SetUserData(LocalUserData data)
    {
        _localManager.CheckPathFile(_userDataFilePath, true);
        // The whole record is rewritten on every set.
        File.WriteAllText(_userDataFilePath, JsonConvert.SerializeObject(data));
        _localUserData = data;
    }

    public string GetUserDataGuestId()
    {
        var userData = GetUserData();
        return userData.guestId;
    }

    public void SetUserDataGuestId(string value)
    {
        var userData = GetUserData();
        // Writes only when the value changes, so repeated calls with the same value cause no disk
        // access beyond the first load.
        if (userData.guestId != value)
        {
            userData.guestId = value;
            SetUserData(userData);
        }
    }

    public string GetUserDataCountry()
    {
        var userData = GetUserData();
        return userData.country;
    }

    public void SetUserDataCountry(string value)
    {
        var userData = GetUserData();
        if (userData.country != value)
        {
            userData.country = value;
            SetUserData(userData);
        }
    }

    public string GetUserDataToken()
    {
        var userData = GetUserData();
        return userData.signature;
    }

    public void SetUserDataToken(string value)
    {
        var userData = GetUserData();
        // The token is kept in the signature field.
        if (userData.signature != value)
        {
            userData.signature = value;
            SetUserData(userData);
        }
    }


    public LocalSocialData GetSocialData()
    {
        // Same lazy load as GetUserData, but a missing or unreadable file yields a record with an
        // empty dictionary, so callers can index socials directly.
        if (_localSocialData == null)
        {
            if (_localManager.CheckPathFile(_socialDataFilePath))
            {
                string serialized = File.ReadAllText(_socialDataFilePath);
                try
                {
                    _localSocialData = JsonConvert.DeserializeObject<LocalSocialData>(serialized);
                }
                catch
                {
                    Debug.LogError("LocalSocialData DeserializeObject failed");
                    _localSocialData = new LocalSocialData() { socials = new Dictionary<SocialType, SocialAuthData>() };
                }
            }
            else
            {
                SetSocialData(new LocalSocialData() { socials = new Dictionary<SocialType, SocialAuthData>() });
            }
        }

        return _localSocialData;
    }

    public void SetSocialData(LocalSocialData data)
    {
        _localManager.CheckPathFile(_socialDataFilePath, true);
        File.WriteAllText(_socialDataFilePath, JsonConvert.SerializeObject(data));
        _localSocialData = data;
    }

    public SocialAuthData GetSocialDataAuth(SocialType socialType)
    {
        SocialAuthData data = null;
        var local = GetSocialData();
        // Returns null when there is no entry for the network.
        if (local.socials.ContainsKey(socialType))
        {
            data = local.socials[socialType];
        }
        return data;
    }

    public void SetSocialDataAuth(SocialType socialType, SocialAuthData socialAuthData)
    {
        var local = GetSocialData();
        // A non-null value adds or replaces the entry. A null value removes an existing entry and
        // is ignored when there is none. The file is rewritten in every case.
        if (!local.socials.ContainsKey(socialType))
        {
            if (socialAuthData != null)
            {
                local.socials.Add(socialType, socialAuthData);
            }
        }
        else
        {
            if (socialAuthData != null)
            {
                local.socials[socialType] = socialAuthData;
            }
            else
            {
                local.socials.Remove(socialType);
            }
        }
        SetSocialData(local);
    }
}
