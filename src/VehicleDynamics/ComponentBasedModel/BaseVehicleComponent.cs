/*
 * Base for vehicle behaviours; subclasses may override the empty spawn hook.
 */
using UnityEngine;

namespace VehicleDynamics.ComponentBasedModel
{
    public abstract class BaseVehicleComponent : MonoBehaviour
    {
        public virtual void OnStartSpawn()
        {
        }
    }
}
