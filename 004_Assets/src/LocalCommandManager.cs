/*
 * Keeps pending commands on disk as newline-delimited JSON in two files under a CommandBulk
 * folder. The main file is read back as one bulk, and the temp file collects commands while a bulk
 * is being sent. TempToMain, ClearMain and ClearTemp let the caller move the temp contents into
 * the main file once a send has finished.
 */
using System.Collections.Generic;
using UnityEngine;
using JaltaBex.Shared.Dto.Commands;
using Newtonsoft.Json;
using System.IO;

public class LocalCommandManager
{
    const string DIRECTORY = "CommandBulk";
    const string FILE_NAME = "command_bulk.etgd";
    const string TEMP_FILE_NAME = "command_bulk_temp.etgd";

    string _directoryPath;
    string _filePath;
    string _tempFilePath;

    LocalManager _localManager;

    public LocalCommandManager(LocalManager localManager)
    {
        _localManager = localManager;
        _directoryPath = _localManager.rootPath + _localManager.separator + DIRECTORY + _localManager.separator;

        _filePath = _directoryPath + FILE_NAME;
        _tempFilePath = _directoryPath + TEMP_FILE_NAME;
    }

    public List<CommandData> GetCommandBulk()
    {
        // Null signals that the main file does not exist, while an existing empty file yields an
        // empty list.
        List<CommandData> commands = null;
        if (File.Exists(_filePath))
        {
            StreamReader reader = File.OpenText(_filePath);
            commands = new List<CommandData>();
            string line;

            while ((line = reader.ReadLine()) != null)
            {
                try
                {
                    var result = JsonConvert.DeserializeObject<CommandData>(line);
                    // Blank lines, such as the extra newline that TempToMain leaves, deserialize
                    // to null and are skipped. Lines that fail to parse are logged and dropped.
                    if (result != null)
                    {
                        commands.Add(result);
                    }
                }
                catch
                {
                    Debug.LogError("GetCommandBulk DeserializeObject failed: " + line);
                }
            }
            reader.Close();
            reader.Dispose();
        }

        return commands;
    }

    public void AddCommand(CommandData command, bool isTemp = false)
    {

        string fileName;
        if (isTemp)
        {
            fileName = TEMP_FILE_NAME;
        }
        else
        {
            fileName = FILE_NAME;
        }
        _localManager.CheckPathFile(_directoryPath, fileName, true);

        string path = _directoryPath + fileName;

        // One command per line, appended so that earlier lines are kept.
        var str = JsonConvert.SerializeObject(command);
        StreamWriter writer = File.AppendText(path);
        writer.WriteLine(str);
        writer.Close();
        writer.Dispose();
    }

    public void TempToMain()
    {
        // The main file is only created when a temp file exists, because && skips the second check
        // otherwise. The temp text is appended whole, and WriteLine adds another newline after the
        // text's trailing one.
        if (_localManager.CheckPathFile(_directoryPath, TEMP_FILE_NAME) && _localManager.CheckPathFile(_directoryPath, FILE_NAME, true))
        {
            StreamReader reader = File.OpenText(_tempFilePath);
            string str = reader.ReadToEnd();

            reader.Close();
            reader.Dispose();

            StreamWriter writer = File.AppendText(_filePath);
            writer.WriteLine(str);
            writer.Close();
            writer.Dispose();
        }
    }

    public void ClearMain()
    {
        if (_localManager.CheckPathFile(_directoryPath, FILE_NAME))
        {
            // CreateText truncates the file to empty rather than deleting it.
            StreamWriter writer = File.CreateText(_filePath);
            writer.Write(string.Empty);
            writer.Close();
            writer.Dispose();
        }
    }

    public void ClearTemp()
    {
        if (_localManager.CheckPathFile(_directoryPath, TEMP_FILE_NAME))
        {
            StreamWriter writer = File.CreateText(_tempFilePath);
            writer.Write(string.Empty);
            writer.Close();
            writer.Dispose();
        }
    }

}
