using EduUtils.Events;
using UnityEngine;

namespace EduUtils.Visual
{
    /// <summary>
    /// Once its ParticleSystem is no longer alive, raises ParticleSystemDone and destroys its object.
    /// </summary>
    public class ParticleSystemCleaner : ParticleSystemEvent
    {
        ParticleSystem system;

        void Start()
        {
            system = GetComponent<ParticleSystem>();
        }

        void Update()
        {
            if (system.IsAlive())
            {
                return;
            }
            enabled = false;
            RaiseParticleSystemDone();
            Destroy(gameObject);
        }
    }
}
