/*
 * Plays a list of task dialogs one at a time through two DialogItems: the main line, and an
 * optional response that starts when the main line finishes typing. Init resets all state and
 * shows the first entry. Each ClickToNextDialog call first completes any typing in progress and
 * only otherwise moves to the next entry. The skip button container is visible only while entries
 * remain after the current one.
 */
using System.Collections.Generic;
using JaltaBex.Shared.StaticData;
using UnityEngine;

public class DialoguesPanel : MonoBehaviour
{
    public GameObject SkipButtonContainer;

    public DialogItem Dialog;
    public DialogItem Response;

    private List<TaskDialog> _taskDialogs;
    private int              _currentDialogIndex;

    private TaskDialog _currentDialog;
    private RendererSortingData _rendererSortingData;

    public void Init(List<TaskDialog> taskDialogs, RendererSortingData rendererSortingData = null)
    {
        Clear();

        _taskDialogs = taskDialogs;
        _rendererSortingData = rendererSortingData;

        if (_taskDialogs == null || _taskDialogs.Count == 0)
        {
            gameObject.SetActive(false);
            return;
        }

        gameObject.SetActive(true);
        // Clear has just reset _currentDialogIndex to 0, so this is always the first entry.
        _currentDialog = _taskDialogs[_currentDialogIndex];
        CheckNextDialog();

        ShowCurrentDialog();
    }

    public void ClickToNextDialog()
    {
        if (_taskDialogs == null || _taskDialogs.Count == 0)
        {
            return;
        }

        // Finishing Dialog invokes OnDialogFinished, which starts the response. Ending Response
        // right afterwards reveals it too, so one click shows both lines in full.
        if (Dialog.InProgress)
        {
            Dialog.EndDialogCoroutine();
            Response.EndDialogCoroutine();
            return;
        }

        if (Response.InProgress)
        {
            Response.EndDialogCoroutine();
            return;
        }
        
        _currentDialogIndex++;
        
        CheckNextDialog();
        
        // Past the last entry the panel stays as it is; CheckNextDialog has only hidden the skip
        // button. With 2 entries, for example, the second advance sets the index to 2 and returns
        // here.
        if (_currentDialogIndex > _taskDialogs.Count - 1)
        {
            return;
        }
        
        _currentDialog = _taskDialogs[_currentDialogIndex];

        // Both items are hidden so the previous response does not stay visible next to the new
        // line.
        Disable();
        ShowCurrentDialog();
    }

    private void ShowCurrentDialog()
    {
        Dialog.gameObject.SetActive(true);
        Dialog.Init(_currentDialog, OnDialogFinished, _rendererSortingData);
    }

    private void CheckNextDialog()
    {
        if (_taskDialogs == null) return;
        
        // With 3 entries, the button shows at indices 0 and 1 and hides at index 2.
        bool showNextButton = _currentDialogIndex < _taskDialogs.Count - 1;
        SkipButtonContainer.gameObject.SetActive(showNextButton);
    }

    private void OnDialogFinished()
    {
        if (_currentDialog == null)
        {
            return;
        }
        
        if (_currentDialog.Response == null)
        {
            return;
        }
        
        Response.gameObject.SetActive(true);
        Response.Init(_currentDialog.Response, null, _rendererSortingData);
    }

    private void Disable()
    {
        Dialog.gameObject.SetActive(false);
        Response.gameObject.SetActive(false);
    }

    private void Clear()
    {
        Disable();
        
        SkipButtonContainer.gameObject.SetActive(false);
        _currentDialogIndex = 0;
        _currentDialog = null;
        _taskDialogs = null;
        _rendererSortingData = null;
    }
}
