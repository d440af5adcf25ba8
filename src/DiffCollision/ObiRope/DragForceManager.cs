/*
 * Holds the scene's wind. FinalVelocity scales the unit direction by the speed, so (1, 0, 0) at 5
 * gives (5, 0, 0), and a zero direction gives zero.
 */
using UnityEngine;

namespace DiffCollision.ObiRope
{
    public class DragForceManager : MonoBehaviour
    {
        [SerializeField] private Vector3 windDirection;
        [SerializeField] private float windSpeed;

        public Vector3 FinalVelocity => windDirection.normalized * windSpeed;
    }
}
