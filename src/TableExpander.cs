/*
 * Boost card whose apply and removal add nothing to base Card behaviour.
 */
using UnityEngine;

public class TableExpander : Card
{
    public override void Apply()
    {
        base.Apply();
    }

    public override void Remove()
    {
        if (count >= maxCount)
        {
            base.Remove();
        }
    }
}
