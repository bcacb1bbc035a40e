/*
 * Builds and lays out the on-screen board for a Level: a cells container where one board cell is
 * one local unit, a field background that holds a stroke texture generated at runtime, and a
 * lightning container nested in the cells container. The level setter accepts only the first
 * level, derives Catalogue.FIELD_SIZE_X from it and calls updateSize, which Awake also registers
 * as the stage resize listener, so a level must be set before any resize. updateBackground marks
 * the back and mask of each playable cell and paints border pieces into the stroke texture.
 * getCellPos and getCellCoords convert between board and world coordinates through the cells
 * container.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets.Match3.Scripts;
using Assets.Match3.Scripts.Utilities;
using System.Linq;
using Assets.Match3.Scripts.Managers;
using DG.Tweening;
using Math3Bridge.Utilities;

public class DisplayGrid : DisplayObject
{
	/// <summary>
	/// Pixels per board cell in the stroke texture. Sprites use 100 pixels per unit, so one cell is
	/// one local unit.
	/// </summary>
	public const int RESOLUTION = 100;

	private Level _level;
	private DisplayObject _cellsContainer;
	private DisplayObject _lightningContainer;

	private DisplayObject _fieldBack;
	private Texture2D _fieldStroke;
	/// <summary>
	/// Maps each texture made by createTecture to the GameObject holding its sprite;
	/// updateBackground drops the stroke entry before destroying that texture.
	/// </summary>
	private Dictionary<Texture2D, GameObject> _parentsIndex = new Dictionary<Texture2D, GameObject>();

    

	public DisplayGrid()
	{

	}

	public override void Awake()
	{
		name = "DisplayGrid";
		Catalogue.stage.addResizeListener(updateSize);
	}

	public bool useShovel { set {} }

	public DisplayObject lightningContainer
	{
		get
		{
			if (_lightningContainer == null)
			{
				_lightningContainer = Catalogue.stage.createDisplayObject<DisplayObject>(cellsContainer);
				_lightningContainer.transform.position = new Vector3(0, 0, -7);
				_lightningContainer.name = "lightningContainer";
			}
			return _lightningContainer;
		}
	}

	public DisplayObject cellsContainer
	{
		get
		{
			if (_cellsContainer == null)
			{
				_cellsContainer = Catalogue.stage.createDisplayObject<DisplayObject>(this);
				_cellsContainer.name = "cellsContainer";
			}
			return _cellsContainer;
		}
	}

	public Vector3 scale
	{
		get
		{
			// Reads the field directly rather than the lazy property, so this is null until
			// cellsContainer has been created, which the level setter does.
			return _cellsContainer.transform.lossyScale;
		}
	}

	private DisplayObject fieldBack
	{
		get
		{
			if (_fieldBack == null)
			{
				_fieldBack = Catalogue.stage.createDisplayObject<DisplayObject>(this);
				_fieldBack.name = "FieldBack";
			}
			return _fieldBack;
		}
	}

	private Texture2D fieldStroke
	{
		get
		{
			if (_fieldStroke == null)
			{
				// Leaves one empty cell of margin on every side: for a 9x9 level the texture is
				// 1100x1100 pixels, matching the ring of cells at -1 and size that
				// updateBackground draws.
				_fieldStroke = createTecture(fieldBack, new Vector3(-1, 0.5f, 3.4f), 
					new Vector2((level.sizeX + 2) * RESOLUTION, (level.sizeY + 2) * RESOLUTION), "FieldStroke", false, true);
			}
			return _fieldStroke;
		}
	}

	/// <summary>
	/// Adds a child holder with a SpriteRenderer and a fully transparent texture of the given pixel
	/// size. The pixels reach the GPU only when the caller calls Apply. The pivot is the top-left
	/// corner, or the bottom-left when flipY is set.
	/// </summary>
	private Texture2D createTecture(DisplayObject parent, Vector3 position, Vector2 size, string name, bool flipY, bool smooth)
	{
		int width = (int)size.x;
		int height = (int)size.y;

		DisplayObject holder = Catalogue.stage.createDisplayObject<DisplayObject>(parent);
		holder.transform.localPosition = position;
		holder.name = name;
		SpriteRenderer spriteRenderer = holder.gameObject.AddComponent<SpriteRenderer>();

		Texture2D texture = new Texture2D(width, height);
		_parentsIndex[texture] = holder.gameObject;

		if (!smooth)
		{
			texture.wrapMode = TextureWrapMode.Repeat;
			texture.filterMode = FilterMode.Point;
		}
		texture.name = name + "Texture";

		Color32[] colors = new Color32[width * height];
		Color32 color = new Color32(255, 255, 255, 0);
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i] = color;
		}
		texture.SetPixels32(colors);

		Sprite sprite = Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), 
			new Vector2(0.0f, flipY ? 0.0f : 1.0f), 100.0f);
		sprite.name = name + "Sprite";
		spriteRenderer.sprite = sprite;

		if (flipY)
		{
			spriteRenderer.flipY = true;
		}

		return texture;
	}

	public Level level
	{
		get
		{
			return _level;
		}
		set
		{
			// Only the first assignment takes effect; clear resets _level to null so another level
			// can then be set.
			if (_level != null)
			{
				return;
			}
			cellsContainer.removeAllChildren();
			_level = value;

			// The reference width is never below 8 columns: a 6-wide level uses 8, a 9-wide level
			// uses 9.
			if (_level.sizeX < 8)
			{
				Catalogue.FIELD_SIZE_X = 8;
			}
			else
			{
				Catalogue.FIELD_SIZE_X = _level.sizeX;
			}
			if (_level.sizeY > Catalogue.MAX_FIELD_SIZE_Y)
			{
				// diffY is negative here. If sizeY is 2 over MAX_FIELD_SIZE_Y and FIELD_SIZE_X is
				// within MAX_FIELD_SIZE_X, diffY is -2 and FIELD_SIZE_X becomes MAX_FIELD_SIZE_X +
				// 2, which shrinks the scale in updateSize.
				int diffY = Math.Min(Catalogue.MAX_FIELD_SIZE_X - Catalogue.FIELD_SIZE_X, Catalogue.MAX_FIELD_SIZE_Y - _level.sizeY);
				Catalogue.FIELD_SIZE_X = Catalogue.MAX_FIELD_SIZE_X - diffY;
			}

			lightningContainer.addChild(_level.lightningCell.renderer);
			updateSize();
		}
	}

	private void updateSize()
	{
		var w = Screen.width;
		var h = Screen.height;

		float unitsSize = h / 20f;
		float width = Catalogue.FIELD_SIZE_X * unitsSize + 0.5f;
		float height;
		// k is the board scale; a wider FIELD_SIZE_X gives a smaller k. At 1080x1920 with
		// FIELD_SIZE_X 8: unitsSize 96, width 768.5, k about 1.405, and ratio is 1 for a 9:16
		// screen.
		float k = w / width;
		float ratio = w / (h * 0.5625f);

		width = (level.sizeX - 1) * k;
		height = level.sizeY * k;

		transform.localPosition = new Vector3(0, 0, transform.localPosition.z);

		// Centres the board: column centres 0 to sizeX-1 span width, so shifting by half puts them
		// symmetric about x = 0, and row 0 sits at the top.
		Vector3 pos = new Vector3(-width / 2, height / 2, cellsContainer.transform.localPosition.z);
		Vector3 scale = new Vector3(k, k, 1);

		cellsContainer.transform.localPosition = pos;
		cellsContainer.transform.localScale = scale;

		pos.z -= 4;
		// The background is shifted half a scaled cell left and up so its edge lines up with cell
		// edges rather than cell centres, and it sits 4 units further along -z than the cells.
		pos.x -= 0.5f * k;
		pos.y += 0.5f * k;

		fieldBack.transform.localPosition = pos;
		fieldBack.transform.localScale = scale;

		lightningContainer.transform.position = new Vector3(1.06f * ratio - Screen.width / 2f / unitsSize,
			(1.2f * (ratio - 0.2f)) - Screen.height / 2f / unitsSize,
			lightningContainer.transform.localPosition.z);

		lightningContainer.transform.localScale = new Vector3(1.3f, 1.3f, 1);
	}

	public void updateBackground()
	{
		Sprite tileBackSprite1 = Catalogue.resourceHelper.tileFieldBack_0;
		Sprite tileBackSprite2 = Catalogue.resourceHelper.tileFieldBack_1;
		if (tileBackSprite2 == null)
		{
			tileBackSprite2 = tileBackSprite1;
		}

		// Removing the background's children also removes the old stroke holder; nulling
		// _fieldStroke makes the fieldStroke getter rebuild it at the current level size.
		fieldBack.removeAllChildren();
		if (_fieldStroke != null)
		{
			_parentsIndex.Remove(_fieldStroke);
			Destroy(_fieldStroke);
			_fieldStroke = null;
		}
		// A transport cell counts as playable even if it is a wall; a null cell counts as outside
		// the board.
		Func<Cell, bool> checkCell = (cell) =>
		{
			if (cell == null)
			{
				return false;
			}
			if (cell.transport)
			{
				return true;
			}
			if (cell.wall)
			{
				return false;
			}
			return true;
		};

		Func<int, int, bool> checkNext = (int posX, int posY) =>
		{
			return checkCell(level.getCell(posX, posY));
		};

		Action<Sprite, double, double> draw = (Sprite sprite, double posX, double posY) =>
		{
			if (sprite == null)
			{
				return;
			}
			posX += 1;
			posY += 1;
			Color[] pixels = sprite.texture.GetPixels((int)sprite.textureRect.x, (int)sprite.textureRect.y, 
				(int)sprite.textureRect.width, (int)sprite.textureRect.height);

			// Texture y runs upward while board rows run downward. For posX = -1, posY = -1 and
			// sizeY = 9, the piece starts at pixel (50, 1000).
			fieldStroke.SetPixels((int)(RESOLUTION * (posX + 0.5)), (int)(RESOLUTION * (level.sizeY - posY + 1)), 
				(int)sprite.textureRect.width, (int)sprite.textureRect.height, pixels);
		};

		Action<bool, int, int> drawPiece = (bool checking, int posX, int posY) =>
		{
			// The piece is chosen from the occupancy of a 2x2 block: this cell and its right,
			// lower-right and lower neighbours.
			Sprite sprite = Catalogue.resourceHelper.getFieldStrokePiece(checking, checkNext(posX + 1, posY), 
				checkNext(posX + 1, posY + 1), checkNext(posX, posY + 1));
			draw(sprite, posX, posY);
		};

		Action<Cell> setBack = (Cell cell) =>
		{
			int posX = cell.posX;
			int posY = cell.posY;
			// Background sprites alternate by the parity of the row-major index; hasBack is true
			// when the chosen sprite exists.
			int n = posY * level.sizeX + posX;
			n = n % 2;
			bool hasBack = (n > 0) ? tileBackSprite1 : tileBackSprite2;

			cell.setBack(true, hasBack);
		};

		// Add cells colors
		for (var posX = -1; posX <= level.sizeX; posX++)
		{
			for (var posY = -1; posY <= level.sizeY; posY++)
			{
				var cell = level.getCell(posX, posY);
				bool checking = checkCell(cell);
				if (checking)
				{
					setBack(cell);
					cell.mask = true;
				}
				drawPiece(checking, posX, posY);
			}
		}

		// Uploads all the SetPixels writes in one go; without it the stroke stays transparent.
		fieldStroke.Apply();
	}

	public Vector3 getCellPos(Point position, float z)
	{
		// Board y grows downward, so it is negated before the container transform; the caller's z
		// replaces the transformed depth.
		Vector3 localPos = new Vector3(position.x * 1, -position.y * 1, 0);
		localPos = _cellsContainer.transform.TransformPoint(localPos);
		localPos.z = z;
		return localPos;
	}

	public Point getCellCoords(Vector3 position)
	{
		position = _cellsContainer.transform.InverseTransformPoint(position);
		Point coord = new Point(position.x / 1f, -position.y / 1f);
		return coord.round(1);
	}

	private void clear()
	{
		// Unregisters before the level is nulled, because updateSize reads level.
		Catalogue.stage.removeResizeListener(updateSize);
		_level = null;
		_cellsContainer.removeAllChildren();

		if (_fieldStroke != null)
		{
			Destroy(_fieldStroke);
		}
	}

	public override void dispose()
	{
		clear();
		base.dispose();
	}
}
