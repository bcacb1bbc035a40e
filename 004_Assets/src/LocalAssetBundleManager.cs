/*
 * Manages the on-disk cache of asset bundles under an AssetBundles folder in the LocalManager
 * root. Two JSON list files, one for bundles and one for zip archives, record what is stored
 * there. Bundle files live in a per-platform subfolder and downloaded archives in a Zip subfolder,
 * and UnzipZipFile unpacks an archive into the AssetBundles folder. All file work goes through
 * LocalManager's helpers, while loading bundles into memory is handed to its LocalController as
 * coroutines. LocalManager.Init must have set the root path and separator before construction,
 * because every path is built once in the constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.IO;
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.Bl.Tools;
using JaltaBex.Shared.Bl;
using System.IO.Compression;
using Action = System.Action;

public class LocalAssetBundleManager
{
    const string ROOT_DIRECTORY = "AssetBundles";
    const string ZIP_DIRECTORY = "Zip";
    const string ASSET_LIST_FILE_NAME = "asset_list.etgd";
    const string ZIP_LIST_FILE_NAME = "zip_list.etgd";

    string _rootDirectoryPath;
    string _assetsDirectoryPath;
    string _zipDirectoryPath;
    string _assetListFilePath;
    string _zipListFilePath;

    LocalManager _localManager;

    bool _inited;

    public LocalAssetBundleManager(LocalManager localManager)
    {
        _localManager = localManager;
        // Each path is built by plain concatenation, and folder paths end with the separator. With
        // root "/data" and separator "/", the root becomes "/data/AssetBundles/" and the list file
        // becomes "/data/AssetBundles/asset_list.etgd".
        _rootDirectoryPath = _localManager.rootPath + _localManager.separator + ROOT_DIRECTORY + _localManager.separator;
        // Bundle files go in a folder named after the current platform, giving
        // "/data/AssetBundles/<platform>/".
        _assetsDirectoryPath = _rootDirectoryPath + AssetBundles.Utility.GetPlatformName() + _localManager.separator;
        _assetListFilePath = _rootDirectoryPath + ASSET_LIST_FILE_NAME;
        _zipDirectoryPath = _rootDirectoryPath + ZIP_DIRECTORY + _localManager.separator;
        _zipListFilePath = _rootDirectoryPath + ZIP_LIST_FILE_NAME;
    }

    public string platformDirectoryPath
    {
        get
        {
            return _assetsDirectoryPath;
        }        
    }




    public Coroutine InitAssetBundleManager(Action successHandler, Action errorHandler)
    {
        // Passes the AssetBundles root, not the platform folder; the caller can yield the returned
        // coroutine to wait for completion.
        return _localManager.localController.InitAssetBundleManager(_rootDirectoryPath, successHandler, errorHandler);
    }






    /// <summary>
    /// Returns null when the list file is missing, empty or unreadable. In the last two cases the
    /// file is deleted, so the next call finds no file.
    /// </summary>
    public List<Asset> GetAssetList()
    {
        List<Asset> assets = null;
        if (_localManager.CheckPathFile(_rootDirectoryPath, ASSET_LIST_FILE_NAME))
        {
            StreamReader reader = File.OpenText(_assetListFilePath);
            string str = reader.ReadToEnd();

            try
            {
                var result = JsonConvert.DeserializeObject<List<Asset>>(str);
                if (result != null)
                {
                    assets = result;
                }
                else
                {
                    _localManager.DeleteFile(_assetListFilePath);
                }
            }
            catch
            {
                Debug.LogError("GetAssetList | AssetList DeserializeObject failed");
                _localManager.DeleteFile(_assetListFilePath);
            }

            reader.Close();
            reader.Dispose();
        }

        return assets;
    }

    public void SetAssetList(List<Asset> assets)
    {
        // Creates the folder and an empty file first, then overwrites the whole file with the
        // serialized list. A null list is written as "null", which GetAssetList later deserializes
        // to null and deletes.
        _localManager.CheckPathFile(_rootDirectoryPath, ASSET_LIST_FILE_NAME, true);

        try
        {
            var result = JsonConvert.SerializeObject(assets);
            if (result != null)
            {
                File.WriteAllText(_assetListFilePath, result);
            }
        }
        catch
        {
            Debug.LogError("SetAssetList | AssetList SerializeObject failed");
        }
    }

    public void RemoveAssetList()
    {
        _localManager.DeleteFile(_assetListFilePath);
    }

    public void SetAssetFile(string fileName, byte[] fileBytes)
    {
        // The received name is run through AssetFileNameConverter.Decode with the local separator
        // before it is joined to the platform folder. CreateFile makes any missing parent folder
        // and overwrites an existing file.
        string decodedName = AssetFileNameConverter.Decode(fileName, _localManager.separator);
        string filePath = _assetsDirectoryPath + decodedName;
        Debug.Log("Create AssetFile: " + fileName + "| filePath: " + filePath);
        _localManager.CreateFile(filePath, fileBytes);
    }

    public void RemoveAssetFile(string assetBundleName)
    {
        // The name is decoded the same way as in SetAssetFile, so the same path is found.
        string decodedName = AssetFileNameConverter.Decode(assetBundleName, _localManager.separator);
        string filePath = _assetsDirectoryPath + decodedName;
        Debug.Log("RemoveAsset: " + assetBundleName + "filePath: " + filePath);
        _localManager.DeleteFile(filePath);
    }

    public void RemoveAssetDirectory()
    {
        // Recursively deletes the platform folder; the list file in the root is left in place.
        _localManager.DeleteDirectory(_assetsDirectoryPath);
    }


    /// <summary>
    /// Unlike GetAssetList, a missing or unreadable zip list yields an empty list rather than null.
    /// </summary>
    public List<Asset> GetZipList()
    {
        List<Asset> assets = new List<Asset>();
        if (_localManager.CheckPathFile(_rootDirectoryPath, ZIP_LIST_FILE_NAME))
        {
            StreamReader reader = File.OpenText(_zipListFilePath);
            string str = reader.ReadToEnd();
            try
            {
                var result = JsonConvert.DeserializeObject<List<Asset>>(str);
                if (result != null)
                {
                    assets = result;
                }
                else
                {
                    _localManager.DeleteFile(_zipListFilePath);
                }
            }
            catch
            {
                Debug.LogError("GetZipList | ZipList DeserializeObject failed");
                _localManager.DeleteFile(_zipListFilePath);
            }

            reader.Close();
            reader.Dispose();
        }

        return assets;
    }

    public void SetZipList(List<Asset> assets)
    {
        _localManager.CheckPathFile(_rootDirectoryPath, ZIP_LIST_FILE_NAME, true);
        try
        {
            var result = JsonConvert.SerializeObject(assets);
            if (result != null)
            {
                Debug.Log("SetZipList | serialized: " + result);
                File.WriteAllText(_zipListFilePath, result);
            }
        }
        catch
        {
            Debug.LogError("SetZipList | ZipList SerializeObject failed");
        }
    }

    public void RemoveZipList()
    {
        _localManager.DeleteFile(_zipListFilePath);
    }

    public void SetZipFile(string fileName, byte[] fileBytes)
    {
        // Zip names are used as given, without decoding.
        string filePath = _zipDirectoryPath + fileName;
        Debug.Log("Create ZipFile: " + fileName + "| filePath: " + filePath);
        _localManager.CreateFile(filePath, fileBytes);
    }

    /// <summary>
    /// Returns false when the archive is missing or Bundler.Unpack throws; the exception is logged
    /// and swallowed. The archive stays on disk until RemoveZipFile is called.
    /// </summary>
    public bool UnzipZipFile(string fileName)
    {
        bool success = true;
        string filePath = _zipDirectoryPath + fileName;
        Debug.Log("UnzipZipFile: " + fileName + "| filePath: " + filePath);
        if (_localManager.CheckPathFile(_zipDirectoryPath, fileName))
        {
            try
            {
                // Extracts into the AssetBundles root rather than into the Zip folder.
                Bundler.Unpack(filePath, _rootDirectoryPath);
            }
            catch
            {
                success = false;
                Debug.LogError("UnzipZipFile | CANT UNZIP file: " + filePath);
            }
        }
        else
        {
            success = false;
            Debug.LogError("UnzipZipFile | no file: " + filePath);
        }

        return success;
    }

    public void RemoveZipFile(string fileName)
    {
        string filePath = _zipDirectoryPath + fileName;
        Debug.Log("RemoveZipFile: " + fileName + "filePath: " + filePath);
        _localManager.DeleteFile(filePath);
    }

    public void RemoveZipDirectory()
    {
        _localManager.DeleteDirectory(_zipDirectoryPath);
    }



    public Coroutine LoadAssetToMemory<TAsset>(string assetBundleName, string assetName, Action<TAsset> successHandler = null, Action<TAsset> errorHandler = null) where TAsset : UnityEngine.Object
    {
        // The callbacks are wrapped in a HandlerContainer and LocalController does the loading;
        // the caller can yield the returned coroutine.
        HandlerContainer<TAsset> callbacks = new HandlerContainer<TAsset>(successHandler, errorHandler);
        return _localManager.localController.GetAsset(assetBundleName, assetName, callbacks);
    }

    public Coroutine LoadAssetBundleToMemory(string assetBundleName, Action successHandler = null, Action errorHandler = null)
    {
        HandlerContainer callbacks = new HandlerContainer(successHandler, errorHandler);
        return _localManager.localController.GetAssetBundle(assetBundleName, callbacks);
    }

    public void UnloadAssetBundleFromMemory(string assetBundleName)
    {
        // Unloading goes straight to the AssetBundles library's static manager, bypassing
        // LocalController.
        AssetBundles.AssetBundleManager.UnloadAssetBundle(assetBundleName);
    }
}
