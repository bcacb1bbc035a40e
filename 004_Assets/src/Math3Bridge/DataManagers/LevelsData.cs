/*
 * Summary of all levels: an amount defaulting to -1, a default back name and level headers, which
 * start null.
 */
using System.Collections.Generic;
using Assets.Match3.Scripts.DataManagers;

namespace Math3Bridge.DataManagers
{
	

	public class LevelsData
	{

		public int amount = -1;
		public string defaultBack;
		public List<LevelHeader> headers;

		public LevelsData ()
		{

		}

	}
}
