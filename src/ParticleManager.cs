using UnityEngine;

public class ParticleManager : Singleton<ParticleManager>
{
    // The celebration effect.
    public GameObject LevelCompleted;
}
