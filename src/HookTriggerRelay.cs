/*
 * Forwards this object's trigger enter and exit callbacks as events so another component can react
 * to colliders touching the hook.
 */
using System;
using UnityEngine;

public class HookTriggerRelay : MonoBehaviour
{
    public event Action<Collider> OnHookTriggerEnter;
    public event Action<Collider> OnHookTriggerExit;
    private void OnTriggerEnter(Collider other)
    {
        OnHookTriggerEnter?.Invoke(other);
    }
    private void OnTriggerExit(Collider other)
    {
        OnHookTriggerExit?.Invoke(other);
    }
}
