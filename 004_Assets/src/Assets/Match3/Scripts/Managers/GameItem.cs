/*
 * Base for board items. Each item has an id resolved to a static object, a level clamped to that
 * object's maximum, a cell whose coordinates it copies, an optional DisplayItem renderer and a
 * parent link that nests its icon. Both constructors run init, which clears state, stores the
 * level and cell, and then applies id before level. Only the public constructor with non-null data
 * creates a renderer, after init. Coordinate setters drop the cached position points.
 */
using Assets.Match3.Scripts.StaticData;
using Assets.Match3.Scripts.Utilities;
using Math3Bridge.DataManagers;
using Math3Bridge.Utilities;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Match3.Scripts.Managers
{
	public class GameItem
	{
		public StaticObject staticObject;
		
		private Cell _cell;
		private Point _position;
		private Point _gridPosition;

		private DisplayItem _renderer;

		private CellItem _parentItem;

		private int _level = 1;
		private int _id = -1;
		
		private Level _gameLevel;

		private int _posX = -1;
		private int _posY = -1;

		private void init(Level level, Cell cell, GameItemData data)
		{
			clear();

			_level = 1;
			_gameLevel = level;
			this.cell = cell;

			// With no data or a negative id, staticObject stays null and level stays 1.
			if (data == null || data.id < 0)
				return;

			// id must be set before level, because the level setter clamps against staticObject,
			// which the id setter loads.
			id = data.id;
			this.level = data.level;
		}

		public GameItem(Level level, Cell cell, GameItemData data)
		{
			init(level, cell, data);

			if (data != null)
			{
                _renderer = Catalogue.stage.createDisplayObject<DisplayItem>();
                _renderer.name = "GameItemIcon";
                _renderer.item = this;
            }
		}

		protected GameItem(Level level, Cell cell, GameItemData data, bool norenderer)
        {	
			init(level, cell, data); 
		}

		public virtual int posX
		{
			get
			{ 
				return _posX;
			}
			set
			{
				_position = null;
				_gridPosition = null;
				_posX = value;
			}
		}

		public virtual int posY
		{
			get
			{
				return _posY; 
			}
			set
			{
				_position = null;
				_gridPosition = null;
				_posY = value;
			}
		}

		public Point position
		{
			get
			{
				// Recomputed from the icon's world transform on every read; the cached field is
				// overwritten and never reused.
				_position = new Point(icon.transform.position.x, icon.transform.position.y);
				return _position;
			}
		}

		public Point gridPosition
		{
			get
			{
				// Cached until posX or posY is set.
				if (_gridPosition == null)
					_gridPosition = new Point(posX, posY);

				return _gridPosition;
			}
		}

		public Level gameLevel
		{
			get
			{
				return _gameLevel;
			}
		}

		public virtual CellItem parentItem
		{
			get
			{
				return _parentItem;
			}
			set
			{ 
				if (_parentItem == value)
					return;
				
				_parentItem = value;

				// Setting a parent moves this item into the parent's cell and nests its icon under
				// the parent's icon.
				cell = _parentItem.cell;

				parentItem.icon.addChild(icon);
			}
		}

		public virtual DisplayItem icon
		{
			get
			{ 
				return _renderer;
			}
		}

		public GameItemData data
		{
			get
			{
				return new GameItemData()
				{
					id    = staticObject.id,
					level = level
				};
			}
		}

		public virtual int id
		{
			get { return _id; }
			set
			{
				_id = value;
				staticObject = StaticSingleton.instance.getObject(value);
				
				// An id with no static object throws, after _id has already been stored.
				if (staticObject == null)
					throw new System.Exception("Static object not found.");

				if (_renderer != null)
					_renderer.update();
			}
		}

		public virtual Cell cell
		{
			get
			{
				return _cell;
			}
			set
			{
				if (_cell == value)
					return;

				_cell = value;
				
				posX = _cell.posX;
				posY = _cell.posY;
			}
		}

		public DisplayObject getIconCopy()
		{
			DisplayObject iconCopy;
			// The copy is created under the icon's parent and placed at this item's grid position.
			// A missing prefab or DisplayObject throws with the id and level.
			GameObject iconInstance = staticObject.getRenderer(level, icon.parent);
			
			if (iconInstance == null)
			{
				throw new System.Exception("Prefab ERROR. ID:" + id + ", level:" + level);
			}
			
			iconCopy = iconInstance.GetComponent<DisplayObject>();
			
			if (iconCopy == null)
			{
				throw new System.Exception("DisplayObject ERROR ID: " + id + ", level: " + level);
			}

			Transition.place(iconCopy, posX, posY, null, null);
			
			return iconCopy;
		}
		
		protected DisplayObject getTargetIcon(DisplayObject parent)
		{ 
			DisplayObject instance;
			GameObject go = staticObject.getTargetIcon(parent.gameObject);

			try
			{
				instance = go.GetComponent<DisplayObject>();
			}
			catch(System.Exception ex)
			{
				throw ex;
			}
			
			if(instance == null)
			{	
				// A target icon without a DisplayObject gets one added instead of failing.
				instance = go.AddComponent<DisplayObject>();
			}
			
			go.name = "TargetIcon";
			
			return instance;
		}

		public virtual DisplayObject getRenderer(DisplayObject parent)
		{
			if (parent == null)
				throw new System.Exception("Parent must be not null.");

			DisplayObject renderer; 
			GameObject go = null;

			if (parent != null)
				go = parent.gameObject;

			try
			{
				go = staticObject.getRenderer(level, go);
			}
			catch (System.Exception ex)
			{
				throw ex;
			} 
			
			renderer = go.GetComponent<DisplayObject>();

			if (renderer == null)
			{
				throw new System.Exception("DisplayObject component not found.");
			}
			
			return renderer;
		}

		public Sprite getIcon(DisplayObject parent)
		{
			return staticObject.getIcon(level, parent); 
		}
		
		public void shine(UnityEvent completeHandler = null)
		{
			Transition.shine(icon.instance, null, completeHandler, null, false);
		}
		
		public virtual int level
		{ 
			get
			{
				return _level;
			}
			set
			{	
				// Clamped to 1..staticObject.level, upper bound first: with a maximum of 3, 5
				// becomes 3 and 0 becomes 1. The renderer updates only when the value changes.
				if (value > staticObject.level)
					value = staticObject.level;
				
				if (value < 1)
					value = 1;

				if (_level == value)
					return;
					 
				_level = value;
				
				if (_renderer != null)
					_renderer.update();
			}
		}

		private void clear()
		{ 
			if (_renderer != null)
			{
				_renderer.dispose();
				_renderer = null;
			}
		}

		public virtual void dispose()
		{
			clear();

			// Parent and cell are cleared directly, bypassing the setters, so no icon or position
			// work runs; posX and posY keep their values.
			_parentItem = null;
			_cell = null;
			_level = 1; 
		}
	}
}
