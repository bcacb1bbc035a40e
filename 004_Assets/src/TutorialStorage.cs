/*
 * Saves TutorialData as indented JSON in tutorialData.json under the app's persistent data path.
 * It loads the data back only for the player whose id was read at construction. When the file is
 * missing, or its UserId differs, Load returns empty data for the current player, and it deletes a
 * mismatched file first.
 */
using System.Collections.Generic;
using System.IO;
using JaltaBex.Client;
using Newtonsoft.Json;
using UnityEngine;

public class TutorialStorage {
    private readonly string _path;
    private readonly string _userId;

    public TutorialStorage() {
        _path = Path.Combine(Application.persistentDataPath, "tutorialData.json");
        _userId = GameManager.Instance.playerBl.Id;
    }

    public void Save(TutorialData data) {
        var jsonData = JsonConvert.SerializeObject(data, Formatting.Indented);
        File.WriteAllText(_path, jsonData);
    }

    public TutorialData Load() {
        if (!File.Exists(_path)) {
            return new TutorialData(new Dictionary<string, bool>(), _userId);
        }

        var readData = File.ReadAllText(_path);
        TutorialData data = JsonConvert.DeserializeObject<TutorialData>(readData);

        if (data.UserId == _userId) {
            return data;
        }

        File.Delete(_path);
        return new TutorialData(new Dictionary<string, bool>(), _userId);
    }
}
