/*
 * Boost card that turns on the tower spawner's invinciball flag and clears it only when base
 * removal runs.
 */
using UnityEngine;

public class InvinciBall : Card
{
    float countRemove;
    public override void Apply()
    {
        base.Apply();
        references.towerSpawner.invinciball = true;
    }

    public override void Remove()
    {
        if (count >= maxCount)
        {
            base.Remove();
            references.towerSpawner.invinciball = false;
        }
    }
}
