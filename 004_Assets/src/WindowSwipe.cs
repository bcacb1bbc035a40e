/*
 * Tutorial window that passes its drag events to the city screen scroller, so the player can swipe
 * the view behind it. It also shows the step's dialogs. It closes itself once alley progress
 * reaches a stage number equal to the alley's hill count, read at Initialize.
 */
using System;
using JaltaBex.Client;
using JaltaBex.Shared.StaticData;
using UnityEngine;
using UnityEngine.EventSystems;

public class WindowSwipe : BaseWindowController, IBeginDragHandler, IEndDragHandler, IDragHandler
{
	public DialoguesPanel DialoguesPanel;
	
	private Action _onSwipeComplete;
	private int    _firstHillNumber;

	public void Initialize(TutorialScene staticStep, Action onSwipeComplete = null)
	{
		_onSwipeComplete = onSwipeComplete;
		// A null step passes null dialogs, which makes the panel hide itself.
		DialoguesPanel.Init(staticStep?.Dialogs, TutorialController.RendererSortingData);
		AlleyController.OnProgressChange += OnSwipe;
		_firstHillNumber = GameManager.Instance.parkLocationViewer.currentAlley.Hills.Count;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		GlobalsCityController.Instance.ScreenScrollDraggerController.OnBeginDrag(eventData);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		GlobalsCityController.Instance.ScreenScrollDraggerController.OnEndDrag(eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		GlobalsCityController.Instance.ScreenScrollDraggerController.OnDrag(eventData);
	}

	public override void Dispose()
	{
		// OnProgressChange is a static event, so removing the handler here is what stops OnSwipe
		// from being called for this window.
		AlleyController.OnProgressChange -= OnSwipe;
	}

	private void OnSwipe(int stageNumber)
	{
		// With 4 hills, for example, progress events for stages 1 to 3 are ignored and stage 4
		// completes the swipe.
		if (stageNumber != _firstHillNumber) return;
		
		_onSwipeComplete?.Invoke();
		Close();
	}
	
}
