/*
 * Returns the wind manager it was constructed with; CraneScene binds one instance in its
 * container.
 */
using DiffCollision.ObiRope;

namespace SimuZen.Services
{
    public class PhysicEnvironmentService : IPhysicEnvironmentService
    {
        public PhysicEnvironmentService(DragForceManager windManager)
        {
            WindManager = windManager;
        }

        public DragForceManager WindManager { get; }
    }
}
