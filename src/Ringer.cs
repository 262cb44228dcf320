/// <summary>
/// Boost card that sets the ring spawner's ringer flag and clears it only when base removal runs.
/// </summary>
public class Ringer : Card {
    public override void Apply() {
        base.Apply();
        references.ringSpawner.ringerBoostCardApplied = true;
    }

    public override void Remove() {
        if (count >= maxCount) {
            base.Remove();
            references.ringSpawner.ringerBoostCardApplied = false;
        }
    }
}
