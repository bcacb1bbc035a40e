/*
 * Shows a GameItem through a child display object and rebuilds that child whenever the item
 * changes. For a CellItem it also nests the icon of its child item inside it. The movement methods
 * pass the current icon to Transition, so they need an item with a renderer.
 */
using UnityEngine;
using System;
using Assets.Match3.Scripts.Utilities;
using Assets.Match3.Scripts.Constants;
using Assets.Match3.Scripts.Managers;
using Assets.Match3.Scripts.Events;
using UnityEngine.Events;

public class DisplayItem : DisplayObject
{
    private GameItem _item;
    private DisplayObject _icon;
    private DisplayItem _childIcon;

	public DisplayItem()
	{
	}

	public override void Awake()
	{
		name = "DisplayItem";
	}

	public GameItem item
	{
		get
		{
			return _item;
		}
		set
		{
			if (_item == value) return;
			_item = value;
			update();
		}
	}

	public void refreshChild()
	{
		DisplayItem child = null;

		CellItem cellItem = item as CellItem;
		if (cellItem != null)
		{
			if (cellItem.childItem != null)
			{
				child = cellItem.childItem.icon;
			}
		}

		// Add Child
		if (_childIcon != child)
		{
			// The old child icon is disposed only while it is still parented here, so an icon
			// already moved elsewhere survives.
			if (_childIcon != null && _childIcon.parent.Equals(gameObject))
			{
				_childIcon.dispose();
			}

			_childIcon = child;
			if (child != null)
			{
				// Keeps the child's x and y but sets its local z to 0.1 before attaching it.
				_childIcon.transform.localPosition = new Vector3(_childIcon.transform.localPosition.x, _childIcon.transform.localPosition.y, 0.1f);
				addChild(_childIcon);
			}
		}
	}

	public void place()
	{
		Transition.place(_icon, 1f * item.posX, 1f * item.posY);
	}

	public void fall()
	{
		Transition.fall(_icon);
	}

	public void bounce()
	{
		if (_icon != null)
		{
			Transition.bounce(_icon, EffectType.BOUNCE.init(item.data));
		}
	}

	public void moveAside(bool wind, int rotation)
	{
		Transition.moveAside(_icon, wind, rotation);
	}

	public void moveToField(bool value, UnityEvent startHandler = null)
	{
		Transition.moveToFieldAnimation(_icon, value, startHandler);
	}

	public void setSecondState(bool state, bool queue = false)
	{
		Transition.setSecondState(_icon, state, queue);
	}

	public DisplayObject instance
	{
		get
		{
			return _icon;
		}
	}

	public DisplayObject prefab
	{
		get
		{
			return _icon;
		}
	}

	/// <summary>
	/// Hands this DisplayItem to item.getRenderer to build the icon. When the item is null,
	/// refreshChild also detaches and disposes any child icon.
	/// </summary>
	public void update()
	{
		if (_icon != null)
		{
			removeChild(_icon);
			_icon = null;
		}
		if (item != null)
		{
			_icon = item.getRenderer(this);
		}
		else
		{
			_icon = null;
		}
		refreshChild();
	}

	public override void dispose()
	{
		if (_icon != null)
		{
			_icon.dispose();
			_icon = null;
		}
		base.dispose();
		// Clearing item runs update through the setter if the item changed, and the explicit
		// update below still runs refreshChild when it did not.
		this.item = null;
		update();
	}
}
