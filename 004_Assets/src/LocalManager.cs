/*
 * Holds the shared local-storage settings and builds the three managers for static data, asset
 * bundles and pending commands. A single instance is created statically and reached through
 * instance. Init must run before the managers are used, because they stay null until then and
 * their constructors read the root path and separator. The remaining methods are small file-system
 * helpers that the managers share for checking, creating and deleting files and folders.
 */
using System.IO;
using UnityEngine;
using JaltaBex.Shared.Dto.Request;
using JaltaBex.Shared.Dto.Commands;
using AssetBundles;

public class LocalManager
{
    /// <summary>
    /// Read by CommandManager for each bulk request; the default is JSON.
    /// </summary>
    public DataFormat DataFormat = DataFormat.JSON;

    private LocalController _localController;    

    private string _rootPath;
    private string _separator;

    private static LocalManager _instance = new LocalManager();

    private LocalStaticDataManager _localStaticDataManager;
    private LocalAssetBundleManager _localBundleManager;
    private LocalCommandManager _localCommandManager;


    public LocalManager()
    {

    }

    /// <summary>
    /// Assigned from outside; LocalAssetBundleManager routes its bundle loading through this
    /// controller, so it must be set before that loading is used.
    /// </summary>
    public LocalController localController
    {
        get
        {
            return _localController;
        }
        set
        {
            _localController = value;
        }
    }

    public string rootPath
    {
        get
        {
            return _rootPath;
        }
    }

    public string separator
    {
        get
        {
            return _separator;
        }
    }

    public LocalStaticDataManager localStaticDataManager
    {
        get
        {
            return _localStaticDataManager;
        }
    }

    public LocalAssetBundleManager localBundleManager
    {
        get
        {
            return _localBundleManager;
        }
    }

    public LocalCommandManager localCommandManager
    {
        get
        {
            return _localCommandManager;
        }
    }

    public static LocalManager instance
    {
        get
        {
            return _instance;
        }
    }




    public void Init(string rootPath, string separator)
    {
        // The root path and separator are stored before the managers are built, because each
        // constructor composes its paths from them.
        this._rootPath = rootPath;
        this._separator = separator;

        _localStaticDataManager = new LocalStaticDataManager(this);
        _localBundleManager = new LocalAssetBundleManager(this);
        _localCommandManager = new LocalCommandManager(this);


        Debug.Log("DATA ROOT PATH: " + this._rootPath);
    }

    /// <summary>
    /// Returns whether the file existed before the call. With createIfFalse it also makes the
    /// folder and an empty file, but it still returns false. directoryPath is joined to fileName as
    /// is, so it must end with the separator, as in "/data/CommandBulk/" + "a.etgd".
    /// </summary>
    public bool CheckPathFile(string directoryPath, string fileName, bool createIfFalse = false)
    {
        bool success = true;
        string filePath = directoryPath + fileName;
        if (!File.Exists(filePath))
        {
            success = false;
            if (createIfFalse)
            {
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                FileStream fileStream = File.Create(filePath);
                fileStream.Close();
                fileStream.Dispose();
            }
        }

        return success;
    }

    /// <summary>
    /// Same check, with the folder taken from the full path by Path.GetDirectoryName.
    /// </summary>
    public bool CheckPathFile(string filePath, bool createIfFalse = false)
    {
        bool success = true;
        string directoryPath = Path.GetDirectoryName(filePath);

        if (!File.Exists(filePath))
        {
            success = false;
            if (createIfFalse)
            {
                if (!Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }

                FileStream fileStream = File.Create(filePath);
                fileStream.Close();
                fileStream.Dispose();
            }
        }

        return success;
    }

    public void CreateFile(string filePath, byte[] bytes)
    {
        string directoryPath = Path.GetDirectoryName(filePath);

        if (!Directory.Exists(directoryPath))
        {
            Directory.CreateDirectory(directoryPath);
        }

        // File.Create replaces any existing file, so the bytes overwrite the old content.
        FileStream fileStream = File.Create(filePath);
        fileStream.Write(bytes, 0, bytes.Length);
        fileStream.Close();
        fileStream.Dispose();
    }

    public void DeleteFile(string filePath)
    {
        if (File.Exists(filePath))
        {
            File.Delete(filePath);
        }
    }

    public void DeleteDirectory(string directoryPath)
    {
        if (Directory.Exists(directoryPath))
        {
            // Deletes recursively, including everything inside the folder.
            Directory.Delete(directoryPath, true);
        }
    }

    public void ClearDirectory(string directoryPath)
    {
        // Leaves an empty folder at the path, whether or not it existed before.
        DeleteDirectory(directoryPath);
        Directory.CreateDirectory(directoryPath);
    }
}
