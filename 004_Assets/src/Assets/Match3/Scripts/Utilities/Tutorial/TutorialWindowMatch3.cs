/*
 * Drives a match-3 tutorial overlay described by a TutorialStepMatch3: a dimmed background, a text
 * bubble, an arrow, an area mask, and highlight masks over board cells and level targets. init
 * must run first, then setTutorialStep calls update to compute positions into cached fields and
 * show to apply them and scale the pieces in, possibly after a running hide finishes. A background
 * click with no active cell mask hides the overlay and calls the finish handler. In recording
 * mode, clicks toggle cell masks and the pieces can be dragged; leaving recording writes the
 * layout back into the step and saves it.
 */
using System.Collections.Generic;
using Assets.Match3.Scripts.Managers;
using Math3Bridge.Utilities;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace Assets.Match3.Scripts.Utilities.Tutorial
{
	public class TutorialWindowMatch3: DisplayObject
	{
		/// <summary>
		/// Receives the current step when a background click ends the tutorial.
		/// </summary>
		public delegate void TutorialStepHandler(TutorialStepMatch3 step);

		[SerializeField]
		private TutorialCellMask _cellMask;
		[SerializeField]
		private DisplayObject _arrow;
		[SerializeField]
		private DisplayObject _bubble;
		[SerializeField]
		private GameObject _maskContainer;
		[SerializeField]
		private DisplayObject _background;
		[SerializeField]
		private GameObject _screenBorder;
		[SerializeField]
		private GameObject _targetMask;
		[SerializeField]
		private DisplayObject _areaMask;
		[SerializeField]
		private LocaleManager _textField;

		/// <summary>
		/// True from show() until its handler runs; a background click does not finish the tutorial
		/// while it is set.
		/// </summary>
		private bool _showPlaying = false;
		/// <summary>
		/// True during the 0.5 s hide animation; show waits for it instead of applying its state at
		/// once.
		/// </summary>
		private bool _hidePlaying = false;

		private TutorialStepHandler _finisHandler;
		private TutorialStepMatch3 _tutorialStep;
		/// <summary>
		/// Positions and scale are cached here by update() and applied later by applyTransform(),
		/// so placement can wait until a hide animation is over.
		/// </summary>
		private Vector3 _bubblePos = new Vector3();
		private Vector3 _arrowPos = new Vector3();
		private Vector3 _arrowRot = new Vector3();
		private Vector3 _areaScale = new Vector3();
		private Vector3 _areaPos = new Vector3();
		private SceneBounds _bounds;
		private Level _level;

		private string _newTextReference = string.Empty;
		private bool _recording = false;
		/// <summary>
		/// Cell masks keyed by board cell; any mask with active set blocks the background click
		/// from finishing the tutorial.
		/// </summary>
		private Dictionary<Cell, TutorialCellMask> _cells = new Dictionary<Cell, TutorialCellMask>();
		/// <summary>
		/// Target masks keyed by level target; Update moves each one onto its target every frame.
		/// </summary>
		private Dictionary<TargetItem, GameObject> _targets = new Dictionary<TargetItem, GameObject>();
		/// <summary>
		/// True when the step has a maskPos, which makes the area mask visible.
		/// </summary>
		private bool _area = false;
		/// <summary>
		/// "ANCHOR_CELL" places the area mask on a board cell; any other value is resolved to a
		/// position through the level UI.
		/// </summary>
		private string _maskAanchor = "ANCHOR_CELL";
		/// <summary>
		/// Used as the active flag for masks added by clicks in recording mode.
		/// </summary>
		private bool _shift;

		/// <summary>
		/// Stores the bounds that update() and the recording setter use for relative positions, so
		/// it must run before setTutorialStep. It stretches the background and border to the bounds
		/// size and starts the bubble, arrow and area mask at zero scale with the background fully
		/// transparent.
		/// </summary>
		public void init(SceneBounds bounds)
		{
			_bounds = bounds;
			_bounds.setRelativePos(_background.gameObject, 0, 0);
			_bounds.setRelativePos(_screenBorder, 0, 0);
			float dw = _bounds.size.x;
			float dh = _bounds.size.y;
			_background.GetComponent<SpriteRenderer>().size = new Vector2(dw, dh); 
			_screenBorder.GetComponent<SpriteRenderer>().size = new Vector2(dw, dh);
			_bounds.setRelativePos(_bubble.gameObject, 0.5f, 0.75f, false, true);

			_background.addEventListener(POINT_CLICK, backgroundClickHandler);
			_bubble.dragEnabled = false;
			_arrow.dragEnabled = false;
			_areaMask.dragEnabled = false;

			_bubble.transform.localScale = Vector3.zero;
			_arrow.transform.localScale = Vector3.zero;
			_areaMask.transform.localScale = Vector3.zero;

			_background.gameObject.GetComponent<SpriteRenderer>().material.DOFade(0, 0);
		}

		public bool shift
		{
			set
			{
				_shift = value;
			}
		}

		/// <summary>
		/// Passes null pointer data, so even in recording mode this skips mask toggling and takes
		/// the finish branch.
		/// </summary>
		public void click()
		{
			backgroundClickHandler(string.Empty, null, null);
		}

		/// <summary>
		/// Converts a screen point to board cell indices: to world space through the main camera,
		/// relative to the cells container, divided by its world scale and rounded to the nearest
		/// integer. Y is negated; for example, an offset of (2.6, -1.4) at scale 1 gives x =
		/// floor(3.1) = 3 and y = -floor(-0.9) = 1, so cell (3, 1).
		/// </summary>
		private Vector2 getCellCoords(Vector2 position)
		{
			Vector3 pos = Camera.main.ScreenToWorldPoint(position);
			position = _level.renderer.cellsContainer.transform.position;
			Vector3 containerScale = _level.renderer.cellsContainer.transform.lossyScale;
			position = new Vector3(pos.x - position.x, pos.y - position.y);
			position.x /= containerScale.x;
			position.y /= containerScale.y;
			position.x = Mathf.Floor(position.x + 0.5f);
			position.y = -Mathf.Floor(position.y + 0.5f);
			return position;
		}
		/// <summary>
		/// Recording with real pointer data toggles the mask on the clicked cell. Otherwise the
		/// tutorial finishes only when no active cell mask exists, because an active mask means the
		/// player must act on that cell.
		/// </summary>
		private void backgroundClickHandler(string type, DisplayObject target, PointerEventData data)
		{
			// Clicks during a scene transition are ignored entirely.
			if(Transition.running)
				return;

			bool isReal = false;
			if (_recording && data != null)
			{
				Vector3 position = getCellCoords(data.position);
				addMask((int)position.x, (int)position.y, _shift, true);
			}
			else if (!_showPlaying)
			{
				foreach (KeyValuePair<Cell, TutorialCellMask> pair in _cells)
				{
					if (pair.Value.active)
					{
						isReal = true;
						break;
					}
				}

				if (!isReal)
				{
					if (!_showPlaying)
						hide();
					
					if (_finisHandler != null)
						_finisHandler(_tutorialStep);
				}
			}
		}

		/// <summary>
		/// Recording only; toggles the highlight on the target at this index.
		/// </summary>
		public void highlightTarget(int number)
		{
			if (!_recording)
				return;

			addTargetMask(number, true);
		}

		/// <summary>
		/// Recording only; each call flips whether the area mask is shown and draggable.
		/// </summary>
		public void editMask()
		{
			if (!_recording)
				return;
			_area = !_area;
			_areaMask.gameObject.SetActive(_area);
			_areaMask.dragEnabled = _area;
		}

		/// <summary>
		/// Each call scales by 1.1, so 1 becomes 1.1 and then 1.21; contractMask divides by the
		/// same factor.
		/// </summary>
		public void expandMask()
		{
			if (!_recording)
				return;
			if (!_area)
				return;
			Vector3 scale = _areaMask.transform.localScale;
			_areaMask.transform.localScale = new Vector3(scale.x * 1.1f, scale.y * 1.1f, scale.z);
		}

		public void contractMask()
		{
			if (!_recording)
				return;
			if (!_area)
				return;
			Vector3 scale = _areaMask.transform.localScale;
			_areaMask.transform.localScale = new Vector3(scale.x / 1.1f, scale.y / 1.1f, scale.z);
		}

		/// <summary>
		/// Rotates around the z axis by the given number of degrees.
		/// </summary>
		public void rotateArrow(float angle)
		{
			if (!_recording)
				return;
			_arrow.transform.Rotate(0, 0, angle);
		}

		public string reference
		{
			set
			{
				_textField.setReference(value);
			}
		}

		/// <summary>
		/// Stays true until setTutorialStep is called with null.
		/// </summary>
		public bool inProgress
		{
			get
			{
				return _tutorialStep != null;
			}
		}
		/// <summary>
		/// Stops scale tweens that are running so new show or hide tweens do not fight them.
		/// </summary>
		private void killTweens()
		{
			_arrow.gameObject.transform.DOKill();
			_bubble.gameObject.transform.DOKill();
			_areaMask.gameObject.transform.DOKill();
		}

		/// <summary>
		/// Start also calls this, so _level and _tutorialStep must be set by then.
		/// </summary>
		private void applyTransform()
		{
			_arrow.gameObject.transform.position = _arrowPos;
			_arrow.gameObject.transform.localEulerAngles = _arrowRot;

			_bubble.gameObject.transform.position = _bubblePos;
			// The area mask position comes from the UI anchor if the UI resolves it, then from the
			// step's cell for ANCHOR_CELL, and otherwise from the cached _areaPos.
			Vector3? pos = _level.UI.getPositionByAnchor(_maskAanchor,_areaMask.gameObject.transform.position.z);
			if (pos.HasValue)
			{
				_areaMask.gameObject.transform.position = pos.Value;
			}
			else if (_maskAanchor == "ANCHOR_CELL")
				_areaMask.gameObject.transform.position = _level.renderer.getCellPos(_tutorialStep.maskPos, _areaMask.transform.position.z);
			else
				_areaMask.gameObject.transform.position = _areaPos;


			reference = _newTextReference;

			// Rebuilds target and cell masks with remove false, so entries that already exist are
			// kept rather than toggled off.
			foreach (int i in _tutorialStep.targets)
			{
				addTargetMask(i, false);
			}

			foreach (TutorialItem item in _tutorialStep.cells)
			{
				addMask(item.x, item.y, item.active, false, item.id);
			}
			_areaMask.gameObject.SetActive(_area);
		}

		/// <summary>
		/// The handler applies the cached layout, scales the bubble and arrow to one and the area
		/// mask to _areaScale over 0.5 s, fades the background in, and activates the object.
		/// </summary>
		private void show()
		{
			Timers.OnTimerHandler hendler = (object sender) =>
			{
				_showPlaying = false;
				applyTransform();
				killTweens();

				_bubble.transform.DOScale(Vector3.one, 0.5f);
				_arrow.transform.DOScale(Vector3.one, 0.5f);
				_areaMask.transform.DOScale(_areaScale, 0.5f);
				_background.gameObject.GetComponent<SpriteRenderer>().material.DOFade(1, 0.5f);
				gameObject.SetActive(true);
			};
			_showPlaying = true;
			// The 0.6 s delay outlasts hide's 0.5 s timer, so hide's SetActive(false) fires before
			// this handler reactivates the object.
			if (_hidePlaying)
				Timers.addTimer(new SimpleTimer(0.6f, hendler, null), this);
			else
				hendler(null);
		}

		/// <summary>
		/// Removes all masks at once, then scales the pieces to zero and fades the background over
		/// 0.5 s; the object is deactivated when the 0.5 s timer fires.
		/// </summary>
		public void hide()
		{
			Timers.OnTimerHandler hendler = (object sender) =>
			{
				_hidePlaying = false;
				gameObject.SetActive(false);
			};
			clear();
			killTweens();
			_bubble.transform.DOScale(Vector3.zero, 0.5f);
			_arrow.transform.DOScale(Vector3.zero, 0.5f);
			_areaMask.transform.DOScale(Vector3.zero, 0.5f);
			_background.gameObject.GetComponent<SpriteRenderer>().material.DOFade(0, 0.5f);
			_hidePlaying = true;
			Timers.addTimer(new SimpleTimer(0.5f, hendler,null), this);
		}

		public bool recording
		{
			get
			{
				return _recording;
			}
			set
			{
				// Setting the value it already holds does nothing, so no listener is added twice
				// and the step is not saved again.
				if (_recording == value)
					return;
				_recording = value;
				_screenBorder.SetActive(_recording);
				_bubble.dragEnabled = _recording;
				_arrow.dragEnabled = _recording;
				_areaMask.dragEnabled = _recording;
				// Cells do not expand under masks while recording.
				updateMasks();
				if (_recording)
				{
					// While recording, dropping the area mask snaps it to a UI anchor.
					_areaMask.addEventListener(POINT_UP, areaMouseUpHandler);
				}
				else
				{
					_areaMask.removeEventListener(POINT_UP, areaMouseUpHandler);
					// Leaving recording overwrites the step with the current layout, so
					// _tutorialStep must not be null here.
					_tutorialStep.cells = new List<TutorialItem>();
					_tutorialStep.targets = new List<int>();
					foreach (KeyValuePair<Cell, TutorialCellMask> pair in _cells)
					{
						// Each cell stores the id of its top child, or -1 if it has none, so
						// addMask can later follow that piece to another cell.
						_tutorialStep.cells.Add(new TutorialItem(pair.Key.posX, pair.Key.posY,pair.Key.childItem != null ? pair.Key.lastChild.id : -1, pair.Value.active));
					}

					foreach (KeyValuePair<TargetItem, GameObject> pair in _targets)
					{
						_tutorialStep.targets.Add(_level.targets.IndexOf(pair.Key));
					}
					// The step records the level's current stepsNumber.
					_tutorialStep.step = _level.stepsNumber;
					_tutorialStep.reference = _textField.getReference();
					_tutorialStep.popupPosition = _bounds.getRelativePos(_bubble.transform.position);
					_tutorialStep.arrowPosition = _bounds.getRelativePos(_arrow.transform.position);
					// Stores null when the area mask is off, which makes update() hide it on
					// replay; the scale is saved from x only and the arrow rotation is truncated
					// to whole degrees.
					_tutorialStep.maskPos = _area ? _level.renderer.getCellCoords(_areaMask.transform.position) : null;
					_tutorialStep.maskScale = _areaMask.transform.localScale.x;
					_tutorialStep.arrowRotation = (int)_arrow.transform.localEulerAngles.z;
					_tutorialStep.maskAnchor = _maskAanchor;
					Match3.Scripts.StaticData.StaticSingleton.saveTutorial();
				}
			}
		}

		void areaMouseUpHandler(string type, DisplayObject target, PointerEventData data)
		{
			Vector3 position = target.gameObject.transform.position;
			// The anchor is stored even when null; applyTransform then falls back to the cell or
			// to the cached position.
			string anchor = _level.UI.getAnchorByPosition(position);
			_maskAanchor = anchor;
			if (anchor != null)
			{
				Vector3? p = _level.UI.getPositionByAnchor(anchor, _areaMask.gameObject.transform.position.z);
				if (p.HasValue)
				{
					target.transform.position = new Vector3(p.Value.x, p.Value.y, p.Value.z);
				}
			}
			print("MouseUp: " + anchor + "  " + position + _level.renderer.getCellCoords(position));
		}

		/// <summary>
		/// A null step only clears the masks; it neither hides the overlay nor resets the handler.
		/// </summary>
		public void setTutorialStep(Level level, TutorialStepMatch3 step, bool recording, TutorialStepHandler finishHandler)
		{
			// Leaving recording before _tutorialStep is replaced makes the setter save the edited
			// layout into the previous step.
			if (step != null && !recording)
				this.recording = false;
			_tutorialStep = step;
			_level = level;
			if (_tutorialStep != null)
			{
				_finisHandler = finishHandler;
				this.recording = recording;
				update();
				show();
			}
			else
				clear();
		}

		public void Start()
		{
			applyTransform();
		}

		/// <summary>
		/// Keeps each target mask on its target's renderer while that target moves.
		/// </summary>
		public void Update()
		{
			foreach (KeyValuePair<TargetItem, GameObject> pair in _targets)
			{
				pair.Value.transform.position = pair.Key.renderer.transform.position;
			}
		}

		/// <summary>
		/// Clears the previous masks, then converts the step's relative bubble and arrow
		/// coordinates into world positions; setRelativePos also returns the position used for the
		/// cache.
		/// </summary>
		private void update()
		{
			clear();
			_newTextReference = _tutorialStep.reference;
			_arrowPos = _bounds.setRelativePos(_arrow.gameObject, _tutorialStep.arrowPosition.x, _tutorialStep.arrowPosition.y, true, true);
			_bubblePos = _bounds.setRelativePos(_bubble.gameObject, _tutorialStep.popupPosition.x, _tutorialStep.popupPosition.y, true, true);
			
			// Matching the renderer's scale keeps cell masks the same size as the cells.
			_maskContainer.transform.localScale = _level.renderer.scale;

			Vector3 arrowRot = _arrow.transform.localEulerAngles;
			arrowRot.z = _tutorialStep.arrowRotation;
			_arrowRot = arrowRot;

			// A step without maskPos uses a default area at (0.5, 0.2) with scale one, and the
			// mask is left inactive.
			_area = _tutorialStep.maskPos != null;
			_maskAanchor = _tutorialStep.maskAnchor;
			if (_area)
			{
				_areaPos = _level.renderer.getCellPos(_tutorialStep.maskPos, _areaMask.gameObject.transform.position.z);
				_areaScale = new Vector3(_tutorialStep.maskScale, _tutorialStep.maskScale, 1);
			}
			else
			{
				_areaPos = _bounds.setRelativePos(_areaMask.gameObject, 0.5f, 0.2f, true, true);
				_areaScale = Vector3.one;
			}
		}

		/// <summary>
		/// Indices below 0 or past the end of the target list are ignored.
		/// </summary>
		private void addTargetMask(int number, bool remove = false)
		{
			if (_level.targets.Count <= number)
				return;

			if (number < 0)
				return;

			GameObject mask;
			TargetItem item = _level.targets[number];
			// An existing mask is removed only when remove is true, which makes recording clicks
			// toggle; a replay call keeps it.
			if (_targets.ContainsKey(item))
			{
				if (!remove)
					return;

				Destroy(_targets[item]);
				_targets.Remove(item);
				return;
			}
			else
				mask = Instantiate(_targetMask, _maskContainer.transform);
			item = _level.targets[number];
			mask.transform.position = item.renderer.transform.position;
			_targets.Add(item, mask);
		}

		/// <summary>
		/// A cell expands to its mask's z only when not recording and the mask is active; otherwise
		/// expansion is reset to 0.
		/// </summary>
		private void updateMasks()
		{
			foreach (KeyValuePair<Cell, TutorialCellMask> pair in _cells)
			{
				pair.Key.renderer.expandTarget = !_recording && pair.Value.active ? pair.Value.transform.position.z : 0;
				pair.Value.recording = _recording;
			}
		}

		/// <summary>
		/// Coordinates with no cell on the level are ignored; remove true turns this into a toggle.
		/// </summary>
		private void addMask(int x, int y, bool active, bool remove = false, int? id = null)
		{
			Cell cell = _level.getCell(x, y);
			if (cell == null)
				return;

			if (_cells.ContainsKey(cell))
			{
				if (!remove)
					return;
				cell.renderer.expandTarget = 0;
				Destroy(_cells[cell].gameObject);
				_cells.Remove(cell);
			}
			else
			{
				// New masks sit 0.5 in front of the mask container on z.
				Vector3 pos = new Vector3(cell.renderer.worldPosition.x, cell.renderer.worldPosition.y, _maskContainer.transform.position.z - 0.5f);
				if (_tutorialStep.maskAnchor == "ANCHOR_CELL")
				{
					// When a stored piece id no longer sits on this cell, it searches for the cell
					// whose top child has that id. The mask moves there, and the arrow and area
					// mask shift by the same offset so the highlight follows the piece.
					if ((cell.lastChild == null || cell.lastChild.id != id) && id != null)
					{
						foreach (Cell c in _level.cells)
						{
							if (_cells.ContainsKey(cell))
								continue;
							if (c.lastChild != null && c.lastChild.id == id && id != null)
							{
								cell = c;
								Point p = new Point(cell.renderer.worldPosition.x, cell.renderer.worldPosition.y).substract(new Point(pos.x, pos.y));
								pos = new Vector3(cell.renderer.worldPosition.x, cell.renderer.worldPosition.y , _maskContainer.transform.position.z - 0.5f);
								_bounds.setRelativePos(_arrow.gameObject, _tutorialStep.arrowPosition.x, _tutorialStep.arrowPosition.y, false, true);
								_arrow.transform.position = new Vector3(_arrow.transform.position.x + p.x, _arrow.transform.position.y + p.y, _arrow.gameObject.transform.position.z);

								if (_tutorialStep.maskPos != null)
									_areaMask.transform.position = new Vector3(_areaMask.transform.position.x + p.x, _areaMask.transform.position.y + p.y, _areaMask.transform.position.z);

								break;
							}
						}
					}
				}
				// Checked again because the search may have chosen a cell that already has a mask.
				if (!_cells.ContainsKey(cell))
				{
					TutorialCellMask mask = Instantiate(_cellMask, pos, new Quaternion(0, 0, 0, 0), _maskContainer.transform).GetComponent<TutorialCellMask>();
					mask.active = active;
					mask.recording = _recording;

					_cells.Add(cell, mask);
					cell.renderer.expandTarget = !_recording && active ? mask.transform.position.z : 0;
				}
			}
		}

		/// <summary>
		/// Resets cell expansion and destroys every mask object before replacing both maps.
		/// </summary>
		private void clear()
		{
			foreach (KeyValuePair<Cell, TutorialCellMask> pair in _cells)
			{
				pair.Key.renderer.expandTarget = 0;
				Destroy(pair.Value.gameObject);
			}

			foreach (KeyValuePair<TargetItem, GameObject> pair in _targets)
			{
				Destroy(pair.Value.gameObject);
			}
			_cells = new Dictionary<Cell, TutorialCellMask>();
			_targets = new Dictionary<TargetItem, GameObject>();
		}
	}
}
