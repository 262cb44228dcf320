using UnityEngine;

/// <summary>
/// The particle systems of a tower: Tower switches them on when the tower rises, and OneShot
/// replays them once when the ball hits it.
/// </summary>
public class PSHandler : MonoBehaviour
{
    public ParticleSystem[] TowerParticles;

    public void OneShot()
    {
        for (int i = 0; i < TowerParticles.Length; i++)
        {
            if (TowerParticles[i] == null)
                continue;
            TowerParticles[i].gameObject.SetActive(true);
            TowerParticles[i].Stop();
            TowerParticles[i].Play();
        }
    }
}
