/*
 * Brings the locally stored asset bundles in line with a server asset list, either by downloading
 * and unpacking zip parts or by fetching individual changed files. SynchAssetList requests the
 * list and starts a coroutine that waits for _isComplete. The list response drives SynchAssets,
 * which picks a mode and hands old and new lists to CheckAndLoadFiles. Downloads run one at a
 * time: LoadFile starts the head of _addFiles, and OnDownloadFileSuccess saves it, persists the
 * list and calls LoadFile again. After the parts are unpacked, SynchAssets runs a second time in
 * per-file mode, and Clear drops the per-run state at the end.
 */
using JaltaBex.Shared.Dto.Entity;
using JaltaBex.Shared.Dto.Request;
using JaltaBex.Shared.Dto.Response;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Action = System.Action;

public class NetBundleManager
{
    private NetManager _netManager;
    private LocalAssetBundleManager _localManager;
    private Action _successHandler;
    private Action _errorHandler;
    private Action<float, string> _progressHandler;
    private Coroutine _synchAssetListCoroutine;
    private long _totalFilesSize;
    private float _currentFilesSize;
    private float _currentFileSize;
    private bool _isComplete;
    private AssetListResponse _assetListResponse;
    private bool _isLoadByPart;
    private List<Asset> _newAssetList;
    private List<Asset> _addFiles;
    private List<Asset> _loadedFiles;

    public NetBundleManager(NetManager netManager, LocalAssetBundleManager localManager)
    {
        _netManager = netManager;
        _localManager = localManager;
    }

    /// <summary>
    /// Any unrecognised platform name falls back to windows.
    /// </summary>
    private Platform GetPlatform(string platform)
    {
        switch (platform)
        {
            case "Android":
                return Platform.android;
            case "iOS":
                return Platform.ios;
            case "Windows":
                return Platform.windows;           
        }
        return Platform.windows;
    }

    /// <summary>
    /// Polls each frame until CompleteLoad sets _isComplete, then resets the flag for the next run.
    /// On error, ErrorLoad's Clear stops this coroutine before it resumes.
    /// </summary>
    private IEnumerator SynchAssetListCompleteEnumerator()
    {
        yield return new WaitWhile(() => !_isComplete);
        _isComplete = false;
        Clear();
    }

    /// <summary>
    /// Handlers live in fields until Clear, so a second call before the first finishes overwrites
    /// them.
    /// </summary>
    public Coroutine SynchAssetList(Action successHandler, Action errorHandler, Action<float, string> progressHandler = null)
    {
        _successHandler = successHandler;
        _errorHandler = errorHandler;
        _progressHandler = progressHandler;
        _isComplete = false;
        
        Platform platform = GetPlatform(AssetBundles.Utility.GetPlatformName());

        _netManager.GetAssetList(platform, GetAssetListSuccessHandler, GetAssetListErrorHandler);
        return _synchAssetListCoroutine = Coroutiner.StartCoroutine(SynchAssetListCompleteEnumerator());
    }

    private void GetAssetListErrorHandler(NetManager.GetAssetListNetResponse response)
    {
        Debug.LogError("GetAssetListErrorHandler");
        ErrorLoad();
    }

    private void GetAssetListSuccessHandler(NetManager.GetAssetListNetResponse response)
    {
        _assetListResponse = response.ResponseData;
        SynchAssets();
    }

    /// <summary>
    /// Returns the assets followed by one derived entry per asset for its .manifest file, built
    /// from the asset's Manifest fields. Three assets give six entries, so manifests sync like any
    /// other file.
    /// </summary>
    private Asset[] AddManifestFiles(Asset[] assets)
    {
        List<Asset> list = assets.ToList();

        foreach (var asset in assets)
        {
            Asset manifestAsset = new Asset() {
                Name = asset.Name + ".manifest",
                Url = asset.ManifestUrl,
                Size = asset.ManifestSize,
                Md5 = asset.ManifestMd5,
                UploadTime = asset.UploadTime
            };
            list.Add(manifestAsset);
        }

        return list.ToArray();
    }

    private void SynchAssets()
	{
        _isLoadByPart = true;
        _newAssetList = AddManifestFiles(_assetListResponse.Assets).ToList();

        bool hasSavedPref = PlayerPrefs.HasKey("LastDownloadedZipArchiveMd5");
        // No stored Md5 means parts were never fully unpacked, so everything local is wiped and
        // all parts are downloaded; with no parts the per-file sync below runs.
        if (!hasSavedPref && _assetListResponse.Parts.Length > 0)
        {
            ClearAllAssets();
            CheckAndLoadFiles(new List<Asset>(), _assetListResponse.Parts.ToList());
            return;
        }

        // Reached when an Md5 is stored or there are no parts. A first part whose Md5 differs from
        // the stored one forces a rebuild from parts.
        Asset firstPart = _assetListResponse.Parts.FirstOrDefault();
        string lastDownloadedMd5 = PlayerPrefs.GetString("LastDownloadedZipArchiveMd5");
        if (firstPart != null && firstPart.Md5 != lastDownloadedMd5)
        {
            ClearAllAssets();
            CheckAndLoadFiles(new List<Asset>(), _assetListResponse.Parts.ToList());
            return;
        }

        // Per-file mode: zip leftovers are dropped, and the saved asset list (empty if none) is
        // diffed against the new list.
        _isLoadByPart = false;
        _localManager.RemoveZipList();
        _localManager.RemoveZipDirectory();
        var oldFileList = _localManager.GetAssetList() ?? new List<Asset>();
        CheckAndLoadFiles(oldFileList, _newAssetList);
    }

    private void ClearAllAssets()
    {
        _localManager.RemoveAssetList();
        _localManager.RemoveAssetDirectory();
        _localManager.RemoveZipList();
        _localManager.RemoveZipDirectory();
    }

    /// <summary>
    /// Diffs by Name, taking the first match when names repeat. Old files absent from the new list
    /// are deleted. Files whose Md5 changed are deleted and queued, and new names are queued.
    /// _totalFilesSize sums only the queued sizes: one changed 300-byte file and one new 200-byte
    /// file give 500. In parts mode the old list is empty, so every part is queued and nothing is
    /// deleted.
    /// </summary>
    private void CheckAndLoadFiles(List<Asset> oldFileList, List<Asset> newFileList)
    {
        _addFiles = new List<Asset>();
        _loadedFiles = oldFileList.ToList();

        List<Asset> removeFiles = new List<Asset>();
        foreach (var oldFile in oldFileList)
        {
            Asset newFile = newFileList.FirstOrDefault(x => x.Name == oldFile.Name);
            if (newFile == null)
            {
                Debug.Log("REMOVE FILE:" + oldFile.Name + "Size: " + oldFile.Size);
                removeFiles.Add(oldFile);
                _loadedFiles.Remove(oldFile);
            }
        }

        _currentFilesSize = 0;
        _totalFilesSize = 0;
        foreach (var newFile in newFileList)
        {
            Asset oldFile = oldFileList.FirstOrDefault(x => x.Name == newFile.Name);
            if (oldFile != null)
            {
                if (oldFile.Md5 != newFile.Md5)
                {
                    Debug.Log("REWRITE FILE: " + oldFile.Name + " OLD: (md5: " + oldFile.Md5 + ", size: " + oldFile.Size +") | NEW: (md5: " + newFile.Md5 + ", size: " + newFile.Size + ")");
                    _addFiles.Add(newFile);
                    removeFiles.Add(oldFile);
                    _loadedFiles.Remove(oldFile);
                    _totalFilesSize += newFile.Size;
                }
            }
            else
            {
                _addFiles.Add(newFile);
                Debug.Log("NEW FILE:" + newFile.Name + "Size: " + newFile.Size);
                _totalFilesSize += newFile.Size;
            }
        }

        foreach (var removeFile in removeFiles)
        {
            if (_isLoadByPart)
            {
                _localManager.RemoveZipFile(removeFile.Name);
            }
            else
            {
                _localManager.RemoveAssetFile(removeFile.Name);
            }
        }

        // Saved before any download, so the list names only the kept files; removed and rewritten
        // entries are already out of _loadedFiles.
        UpdateFileList();
        LoadFile();
    }

    private void UpdateFileList()
    {
        if (_isLoadByPart)
        {
            _localManager.SetZipList(_loadedFiles);
        }
        else
        {
            _localManager.SetAssetList(_loadedFiles);
        }
    }

    /// <summary>
    /// OnDownloadFileSuccess removes the head and calls back here, so files load strictly in order
    /// until the queue is empty.
    /// </summary>
    private void LoadFile()
    {
        if (_addFiles.Count > 0)
        {
            Asset loadFile = _addFiles[0];
            _currentFileSize = loadFile.Size;
            _netManager.netController.DownloadFile(loadFile.Url, Application.persistentDataPath, loadFile.Name, OnDownloadFileSuccess, OnDownloadFileProgressChange);
            return;
        }

        if (_isLoadByPart)
        {
            List<Asset> wrongParts = new List<Asset>();
            bool isUnzipFileCorrect = true;

            // Every loaded part is unpacked, not only new ones, and all failures are collected
            // before acting.
            foreach (var loadedFile in _loadedFiles)
            {
                if (!_localManager.UnzipZipFile(loadedFile.Name))
                {
                    isUnzipFileCorrect = false;
                    wrongParts.Add(loadedFile);
                }
            }

            if (!isUnzipFileCorrect)
            {
                // Failed parts are deleted and dropped from the saved zip list so a later run
                // downloads them again. The partly unpacked assets are wiped.
                foreach (var wrongPart in wrongParts)
                {
                    _localManager.RemoveZipFile(wrongPart.Name);
                    _loadedFiles.Remove(wrongPart);
                    _localManager.SetZipList(_loadedFiles);
                }

                _localManager.RemoveAssetDirectory();
                _localManager.RemoveAssetList();
                ErrorLoad();

                return;
            }

            bool hasSavedPref = PlayerPrefs.HasKey("LastDownloadedZipArchiveMd5");
            if (!hasSavedPref)
            {
                GlobalsController.Instance.AnalyticService.SendEvent("FirstTimeEvents:DownloadsComplete");
            }
            // Stored only after every part unpacked; _loadedFiles[0] is assumed to be the first
            // part.
            PlayerPrefs.SetString("LastDownloadedZipArchiveMd5", _loadedFiles[0].Md5);

            // Records the full new list as present and discards the zips. If the stored Md5
            // matches the first part, the second SynchAssets call takes per-file mode, finds
            // nothing changed against this list and ends in CompleteLoad.
            _localManager.SetAssetList(_newAssetList);
            _localManager.RemoveZipList();
            _localManager.RemoveZipDirectory();
            SynchAssets();
        }
        else
        {
            CompleteLoad();
        }
    }

    /// <summary>
    /// Persisting after each file lets an interrupted run keep whatever had already arrived.
    /// </summary>
    private void OnDownloadFileSuccess(byte[] data)
    {
        if (_isLoadByPart)
        {
            _localManager.SetZipFile(_addFiles[0].Name, data);
        }
        else
        {
            _localManager.SetAssetFile(_addFiles[0].Name, data);
        }

        double totalMB = ((float)_totalFilesSize / 1024 / 1024);
        // Reports the file as fully done before its size is added to _currentFilesSize. 5242880
        // queued bytes show as 5.00MB.
        UpdateLoad(1, totalMB.ToString("0.00") + "MB  |  0KB/S");

        _currentFilesSize += _currentFileSize;
        _loadedFiles.Add(_addFiles[0]);
        UpdateFileList();
        _addFiles.RemoveAt(0);
        LoadFile();
    }

    private void OnDownloadFileProgressChange(float progress, string info)
    {
        double totalMB = ((float)_totalFilesSize / 1024 / 1024);
        UpdateLoad(progress, totalMB.ToString("0.00") + "MB  |  " + info);
    }

    /// <summary>
    /// Clear stops the wait coroutine, so _isComplete stays false and the success path never runs
    /// for this call.
    /// </summary>
    private void ErrorLoad()
    {
        if(_errorHandler != null)
		{
            _errorHandler();
        }
        Clear();
    }

    public void Dispose()
    {

    }

    private void LoadProgressHandler(float progress)
    {
        UpdateLoad(progress);
    }

    /// <summary>
    /// Progress is finished bytes plus the current file's fraction, divided by the queued total.
    /// With 400 of 1000 done and a 200-byte file at 0.5, it reports 0.5. A sum above the total
    /// reports 1.
    /// </summary>
    private void UpdateLoad(float progress, string info = null)
    {
        if (_progressHandler != null)
        {
            float updateProgress = 1f;
            float resultProgress = _currentFilesSize + (_currentFileSize * progress);
            if (resultProgress <= _totalFilesSize)
            {
                updateProgress = resultProgress / _totalFilesSize;
            }
            _progressHandler(updateProgress, info);
        }
    }

    private void CompleteLoad()
    {
        if(_successHandler != null)
		{
            _successHandler();
        }

        _isComplete = true;
    }

    /// <summary>
    /// _assetListResponse, _isLoadByPart and _currentFileSize are left as they are.
    /// </summary>
    private void Clear()
    {
        _successHandler = null;
        _errorHandler = null;
        _progressHandler = null;

        _newAssetList = null;
        _addFiles = null;
        _loadedFiles = null;
        _totalFilesSize = 0;
        _currentFilesSize = 0;

        if(_synchAssetListCoroutine != null)
        {
            Coroutiner.StopCoroutine(_synchAssetListCoroutine);
            _synchAssetListCoroutine = null;
        }
    }
}
