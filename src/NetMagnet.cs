/// <summary>
/// Boost card adding no behaviour beyond the base Card's apply and removal.
/// </summary>
public class NetMagnet : Card {
    public override void Apply() {
        base.Apply();
    }

    public override void Remove() {
        if (count >= maxCount) {
            base.Remove();
        }
    }
}
