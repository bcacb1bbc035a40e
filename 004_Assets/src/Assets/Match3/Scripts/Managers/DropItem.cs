/*
 * A cell-less game item built through the protected base constructor, so it never gets a renderer.
 * Its weight (default 100) and max come from data and return in snapshots.
 */
using Math3Bridge.DataManagers;

namespace Assets.Match3.Scripts.Managers {

public class DropItem: GameItem
{
    public int weight = 100;

    public int max;

    protected bool rendered = false;

    public DropItem(Level level, DropItemData data): base(level, null, data, false)
    {
        if(data != null)
        {
            weight = data.weight;
            max = data.max;
        }
    }

    public DropItemData data
    {
        get
        {
            var dataClone = new DropItemData(base.data);
            dataClone.max = max;
            dataClone.weight = weight;
            return dataClone;
        }
    }
}


}
