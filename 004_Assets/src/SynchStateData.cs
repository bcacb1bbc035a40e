/// <summary>
/// A progress snapshot holding the current state, step progress defaulting to 1, overall progress
/// defaulting to 0, and optional info text.
/// </summary>
public class SynchStateData
{
    private float _totalProgress;
    public string Info;
    private float _progress = 1f;

    public SynchStateData() {}

    public SynchState state { get; set; }

    public float progress {
        get { return _progress; }
        set { _progress = value; }
    }

    public float totalProgress {
        get { return _totalProgress; }
        set { _totalProgress = value; }
    }
}
