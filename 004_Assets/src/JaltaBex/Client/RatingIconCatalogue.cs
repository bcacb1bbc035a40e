using System.Collections.Generic;
using UnityEngine;

namespace JaltaBex.Client
{
	public class RatingIconCatalogue:MonoBehaviour
	{
		#region inspector
		/// <summary>
		/// Иконка без фона для первого места в рейтинге
		/// </summary>
		public Sprite WinnerSpriteOne;

		/// <summary>
		/// Для второго
		/// </summary>
		public Sprite WinnerSpriteTwo;

		/// <summary>
		/// Для третьего
		/// </summary>
		public Sprite WinnerSpriteThree;

		/// <summary>
		/// С фоном, для первого
		/// </summary>
		public Sprite BackSpriteOne;

		/// <summary>
		/// Для второго
		/// </summary>
		public Sprite BackSpriteTwo;

		/// <summary>
		/// Для третьего
		/// </summary>
		public Sprite BackSpriteThree;

		/// <summary>
		/// Для фона на своей строке
		/// </summary>
		public Sprite OwnBackSprite;

		/// <summary>
		/// Для фона на своей строке в каталоге
		/// </summary>
		private static Sprite _OwnBackSprite;
		#endregion

		/// <summary>
		/// Static so the getters work without an instance; they are filled in Awake and emptied on
		/// destroy.
		/// </summary>
		private static Dictionary<int, Sprite> _WinnerIcons = new Dictionary<int, Sprite>();
		private static Dictionary<int, Sprite> _BackIcons = new Dictionary<int, Sprite>();
		#region unity
		private void Awake()
		{
			init();
		}
		#endregion

		private void init()
		{
			_WinnerIcons.Add(1, WinnerSpriteOne);
			_WinnerIcons.Add(2, WinnerSpriteTwo);
			_WinnerIcons.Add(3, WinnerSpriteThree);

			_BackIcons.Add(1, BackSpriteOne);
			_BackIcons.Add(2, BackSpriteTwo);
			_BackIcons.Add(3, BackSpriteThree);

			_OwnBackSprite = OwnBackSprite;
		}

		private void clear()
		{
			_OwnBackSprite = null;
			_WinnerIcons.Clear();
			_BackIcons.Clear();
		}

		/// <summary>
		/// Only places 1 to 3 are present; any other place throws.
		/// </summary>
		public static Sprite GetWinnerIconByPlace(int place)
		{
			return _WinnerIcons[place];
		}

		/// <summary>
		/// Only places 1 to 3 are present; any other place throws.
		/// </summary>
		public static Sprite GetBackIconByPlace(int place)
		{
			return _BackIcons[place];
		}

		public static Sprite GetOwnBack()
		{
			return _OwnBackSprite;
		}

		private void OnDestroy()
		{
			clear();
		}
	}
}
