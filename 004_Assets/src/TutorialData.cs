/*
 * Carries a player id and the completed tutorial step keys that are saved to and loaded from JSON.
 */
using System.Collections.Generic;

public class TutorialData {
    public string UserId;
    public Dictionary<string, bool> CompleteSteps { get; private set; }

    public TutorialData(Dictionary<string, bool> completeSteps, string userId) {
        CompleteSteps = completeSteps;
        UserId = userId;
    }
}
