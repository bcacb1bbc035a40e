/*
 * Result of one match check: the from and to cells plus the matched cells. Count gives zero rather
 * than failing when matches is null.
 */
using System.Collections.Generic;

namespace Assets.Match3.Scripts.Managers
{

public class CheckMatchResult
{
    public Cell from = null;
    public Cell to = null;
    public List<Cell> matches = null;

    public CheckMatchResult (Cell from, Cell to, List<Cell> matches)
	{
        this.from = from;
        this.to = to;
        this.matches = matches;
	}

    /// <summary>
    /// Total matches
    /// </summary>
    public int Count
    {
        get
        {
            int count = 0; 
            if (matches != null)
                count = matches.Count;

            return count;
        }
    }
}

}
