/*
 * The service through which injected components reach the scene's wind.
 */
using DiffCollision.ObiRope;

namespace SimuZen.Services
{
    public interface IPhysicEnvironmentService
    {
        DragForceManager WindManager { get; }
    }
}
