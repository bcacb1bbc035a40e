/*
 * Items in a cell form a chain where each item holds one child. Assigning a child sets its
 * parentItem, which moves the child into the parent's cell and nests its icon under the parent's
 * icon. Cell changes cascade down the chain, and searches for the effective item skip certain
 * layers. Construction and data snapshots recurse through the chain.
 */
using System.Collections.Generic;

using UnityEngine;

using Assets.Match3.Scripts.Constants;
using Assets.Match3.Scripts.StaticData;
using Assets.Match3.Scripts.Utilities;

using Math3Bridge.Utilities;
using Math3Bridge.DataManagers;

namespace Assets.Match3.Scripts.Managers
{
	public class CellItem : GameItem
	{
		private CellItem _childItem;

		/// <summary>
		/// clear() runs before data is read. A child whose static object has subtype 32 is replaced
		/// by gameLevel.getRandomItem for this cell and marked spawned; any other child is built
		/// recursively from data.child.
		/// </summary>
		public CellItem(Level level, Cell cell, CellItemData data) : base(level, cell, data)
		{
			clear();

			if (data == null)
				return;

			if (data is CellData)
			{
				posX = (data as CellData).x;
				posY = (data as CellData).y;
			}

			if (data.child != null)
			{	
				if (StaticSingleton.instance.getObject(data.child.id).isSubtype(32))
				{
					childItem = gameLevel.getRandomItem(this.cell);
					
					if (childItem == null)
						throw new System.Exception("Child item mustn't be equal to null.");

					childItem.spawned = true;
				}
				else
					childItem = new CellItem(gameLevel, this.cell, data.child);
			}
		}

		public override Cell cell
		{
			get { return base.cell; }
			set
			{
				if (base.cell == value)
					return;

				base.cell = value;

				if(_childItem != null) 
					_childItem.cell = cell;
			}
		}

		public CellItem lastChild
		{
			get { return childItem != null ? childItem.lastChild : this; }
		}

		public void addChild(CellItem item)
		{ 
			lastChild.childItem = item;
		}

		public CellItem untransparentChild
		{
			get
			{
				// A Cell is never itself returned: the walk starts at its first child, skips
				// subtype 30 items and returns null if all are skipped.
				CellItem item = this is Cell ? childItem : this;

				while(item != null)
				{
					if (item.staticObject.isSubtype(30))
						item = item.childItem;
					else
						return item;
				}

				return null;
			}
		}

		public virtual CellItem childItem
		{
			get
			{
				if (_childItem != null)
				{
					if (_childItem.icon == null)
						Debug.Log("vse4vsvs4f4a4wf4a");

					else if (_childItem.icon.item == null)
						Debug.Log("vse4vsvs4f4a4wf4a");
				}
				return _childItem;
			}
			set
			{	
				CellItem prevParent = null;

				if (_childItem == value)
					return;

				_childItem = value;

				if(_childItem != null) 
				{
					
					// The old parent is captured before parentItem is overwritten, since
					// afterwards it can no longer be found. Only a parent that still points at
					// this child is detached.
					if (_childItem.parentItem != null && _childItem.parentItem != this && _childItem.parentItem.childItem == _childItem)
						prevParent = _childItem.parentItem; 

					_childItem.parentItem = this; 
				}

				if (_childItem != null && icon != null)
					icon.refreshChild();
				 
				if(prevParent != null)
					prevParent.childItem = null;
			}
		}

		/// <summary>
		/// Walks down through items of subtype 30 or type 3 and stops at the first other item. With
		/// A(subtype 30) -&gt; B(subtype 5) -&gt; C(subtype 7), isSubtype(5) is true and
		/// isSubtype(7) is false.
		/// </summary>
		public bool isSubtype(int subtype)
		{
			CellItem tmpItem = this;
			while(tmpItem != null)
			{
				if (tmpItem.staticObject.isSubtype(subtype))
					return true;
				else if (tmpItem.staticObject.isSubtype(30) || tmpItem.staticObject.type == 3)
					tmpItem = tmpItem.childItem;
				else 
					tmpItem = null;
			}
			return false;
		}

		public virtual bool matchGroup(GameItemData item, bool strong = false)
		{	
			bool isMatch = false; 

			// Get the up most of transparent match items
			if(item is CellItemData)
			{
				CellItemData tmpItem = item as CellItemData;

				while(tmpItem != null && tmpItem.transparent == true)
				{
					tmpItem = tmpItem.child; 
					item = tmpItem;
				}
			} 

			CellItemData cellData = null; 
			
			// A Cell compares through its child, so an empty cell never matches.
			if(this is Cell)
			{
				if(childItem != null)
					cellData = childItem.data; 
			}
			else
				cellData = this.data;
			
			while(cellData != null && cellData.transparent == true)
				cellData = cellData.child;

			if(cellData != null) 
				isMatch = cellData.matchItemGroup(item, strong);
			
			return isMatch;
		}

		public override int posX
		{
			get 
			{
				// Items other than the cell report the cell's coordinates; only the Cell itself
				// uses the stored value.
				if (cell != this) 
					return cell.posX;
				else
					return base.posX;
			}
			set
			{
				base.posX = value;
			}
		}

		public override int posY
		{
			get
			{					
				if (cell != this) 
					return cell.posY;
				else
					return base.posY;
			}
			set
			{
				base.posY = value;
			}
		}
		
		public void appear(bool queue = false, EffectType effect = null, Point position = null)
		{
			DisplayObject renderer = icon.prefab;
			
			// Moving effect
			if(effect != null && effect.name == EffectType.MIX.name)
			{
				Vector3 parentPos = renderer.transform.localPosition;
				Point pos = new Point(parentPos.x, parentPos.y);
				// Transform child pos
				parentPos.x += position.x;
				parentPos.y += position.y;
				
				renderer.transform.localPosition = parentPos;
				
				// Move item to new position
				renderer.active = false;
				
				position.invert();
				Transition.mixAppear(renderer, effect, pos, null, null);
				
			}
			else
			{
				renderer.active = false;
			
				if(!queue)
					Transition.appear(renderer, null, null, false, effect);
				else
					Transition.appearLong(renderer, null, null, true, effect);
			}
		}
		
		public void remove(bool queue = false)
		{
			// Acts on the icon of the cell's first child, which is not necessarily this item's
			// icon.
			Transition.remove(cell.childItem.icon.instance, null, null, null, queue);
		}

		public void fallIcon()
		{
			icon.fall();
			
			if (childItem != null)
				childItem.fallIcon();
		}
		
		public void bounce()
		{
			icon.bounce();
			
			if(childItem != null)
				childItem.bounce();
		}

		public virtual void moveAside(Cell cell, bool wind)
		{
			// Direction codes are 3 when this item lies left of cell, 1 when right, 0 when in the
			// same column with smaller posY, and otherwise 2.
			int direction = 2;

			if (this.cell.posX < cell.posX) 
			{
				direction = 3;
			}
			else if (this.cell.posX > cell.posX)
			{
				direction = 1;
			}
			else if (this.cell.posY < cell.posY)
			{
				direction = 0;
			}

			icon.moveAside(wind, direction);
		}

		/// <summary>
		/// A non-null list marks the item activated. activate() clears it, and activateLater(null)
		/// leaves the item not activated.
		/// </summary>
		private List<CellItemData> _activator;
		public void activate()
        {
			_activator = null;
        }

		public List<CellItemData> activator
        {
			get { return _activator; }
        }

		public virtual bool activated
        {
			get { return _activator != null; }
        }

		public virtual void activateLater(List<CellItemData> items)
        {
			_activator = items;
        }

		public CellItem clone()
		{	
			return new CellItem(gameLevel, cell, data);
		}

		public CellItemData data
		{
			get
			{
				CellItemData data = new CellItemData(base.data);

				if(childItem != null)
					data.child = childItem.data;

				return data;
			}
		}

		public bool spawned = false;


		private void clear()
		{
			spawned = false;

			if (_childItem != null)
			{
				_childItem.dispose();
				_childItem = null;
			}
		}
		
		public override void dispose()
		{
			clear();
			base.dispose();
		}
	}
}
