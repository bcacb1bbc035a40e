/*
 * A game item that also carries a target grid point, read from its data when given and written
 * back into fresh data snapshots used for cloning.
 */
using UnityEngine;

using Assets.Match3.Scripts.Managers;

using Math3Bridge.Utilities;
using Math3Bridge.DataManagers;

namespace Assets.Match3.Scripts.Graphic {
public class CellActor : GameItem
{

	public Point targetPos;
	
	public CellActor(Level level, Cell cell, CellActorData data) : base(level, cell, data)
	{	
		if(data == null)
			return;
		
		targetPos = new Point(data.targetPos.x, data.targetPos.y);
	}
	
	public CellActorData data
	{
		get
		{
			return new CellActorData()
			{
				id = id,
				level = level,
				targetPos = new Point(targetPos.x, targetPos.y)
			};
		}
	} 
	
	public CellActor clone()
	{
		// Copies get their own targetPos from clone().
		return new CellActor(gameLevel, cell, data)
		{
			level = level,
			targetPos = targetPos.clone()
		};
	}
}

}
