/*
 * Declares delegate types for Match3 callbacks: one with no arguments, one given the game and one
 * given level data.
 */
using UnityEngine;
using Math3Bridge.DataManagers;

namespace Math3Bridge.Utilities {
	public class Helper {

		public delegate void Match3Handler();
		public delegate void Match3InitHandler(IMatch3Game game);
		public delegate void Match3GameHandler(LevelData level);
		
	}
}
