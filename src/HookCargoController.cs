/*
 * Tracks which crane-loadable cargo the hook is touching, attaches or releases it, and derives
 * load figures from the crane's current geometry. A HookTriggerRelay on this object or a child
 * forwards trigger events: entering a CraneLoadable trigger with nothing hooked makes that cargo
 * the candidate, and leaving it clears the candidate. HookControl toggles between collecting the
 * candidate onto the hook and releasing it. Update recalculates the allowed weight and load
 * percent every frame from the radius and exposed length written into CraneDescriptor by
 * CraneControlComponent; nothing runs until Initialize is called.
 */
using System;
using UnityEngine;

public class HookCargoController : MonoBehaviour, IHookCargoController
{
    private CraneDescriptor _craneDescriptor;
    private CargoCraneController _cargoCraneController;
    private HookTriggerRelay _hookTriggerRelay;

    private bool _initialized = false;

    /// <summary>
    /// MAX AMOUNT TO HOOK
    /// </summary>
    private float _maxAllowedWeight;
    /// <summary>
    /// CURRENT CARGO WEIGHT
    /// </summary>
    private float _currentLoadWeight;
    /// <summary>
    /// PERCENT_HOOKED_WEIGHT_TO_ALLOWED_WEIGHT
    /// </summary>
    private float _currentLoadPercent;
    /// <summary>
    /// 85%
    /// </summary>
    private bool _currentLoadOverload;
    /// <summary>
    /// 130%
    /// </summary>
    private bool _currentLoadCriticalOverload;
    /// <summary>
    /// CURRENT_CARGO_WEIGHT <= MAX_WEIGHT_ALLOWED
    /// </summary>
    private bool _currentCargoWeightAllowed;
    private int _currentCargoId;
    private float _cargoHeight;

    public float MaxLoad => _maxAllowedWeight;

    public float CurrentLoad => _currentLoadWeight;
    public float CurrentLoadPercent => _currentLoadPercent;
    public bool CurrentLoadOverload => _currentLoadOverload;
    public bool CurrentLoadCriticalOverload => _currentLoadCriticalOverload;
    public bool CurrentCargoWeightAllowed => _currentCargoWeightAllowed;
    public int CurrentCargoID => _currentCargoId;
    public float CargoHeight => _cargoHeight;
    public CraneDescriptor CraneDescriptor => _craneDescriptor;
    public event Action<bool> OnCargoReleaseAttempt;
    public event Action OnCargoRelease;
    public event Action<CraneCargoDescriptor> OnCargoHooked;

    public void Initialize(CraneDescriptor craneDescriptor)
    {
        _craneDescriptor = craneDescriptor;
        _initialized = true;
    }
    private void Awake()
    {
        _hookTriggerRelay = GetComponentInChildren<HookTriggerRelay>();

        if (_hookTriggerRelay != null)
        {
            _hookTriggerRelay.OnHookTriggerEnter += HandleHookTriggerEnter;
            _hookTriggerRelay.OnHookTriggerExit += HandleHookTriggerExit;
        }
    }
    private void Update()
    {
        if (!_initialized) return;

        // Recomputed every frame because the allowed weight changes as radius and boom length
        // change, even with the same cargo attached.
        CalculateLoadParameters(_currentLoadWeight);
    }
    private void HandleHookTriggerEnter(Collider other)
    {
        if (!_initialized) return;

        // Only trigger colliders on the cargo count as contact.
        if (!other.isTrigger) return;

        MultiTag itemTag = other.GetComponentInParent<MultiTag>();
        if (itemTag != null)
        {
            if (itemTag.ContainsTag(Tags.CraneLoadable))
            {
                // The candidate is only replaced while nothing is loaded, so a hooked cargo stays
                // selected.
                if (_currentLoadWeight == 0)
                {
                    _cargoCraneController = other.GetComponentInParent<CargoCraneController>();
                    _cargoCraneController.SetTriggerContactMat();
                }
            }
        }
    }
    private void HandleHookTriggerExit(Collider other)
    {
        if (!_initialized) return;

        if (!other.isTrigger) return;

        MultiTag itemTag = other.GetComponentInParent<MultiTag>();
        if (itemTag != null)
        {
            if (itemTag.ContainsTag(Tags.CraneLoadable))
            {
                // Only the current candidate can be cleared, and only while it is not loaded.
                if (_cargoCraneController != null && _cargoCraneController == other.GetComponentInParent<CargoCraneController>())
                {
                    if (_currentLoadWeight == 0)
                    {
                        _cargoCraneController.SetTriggerDefaultMat();
                        _cargoCraneController = null;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Releasing reports whether the cargo is fully inside its download zone. It then releases when
    /// that is true, or when the load is critically overloaded with weight present; otherwise the
    /// cargo stays hooked.
    /// </summary>
    public void HookControl()
    {
        if (_cargoCraneController != null)
        {
            if (_cargoCraneController.IsHooked())
            {
                bool inDownloadZone = _cargoCraneController.IsCargoCompletelyInsideDownloadZone();

                OnCargoReleaseAttempt?.Invoke(inDownloadZone);

                if (inDownloadZone || (_currentLoadCriticalOverload && _currentLoadWeight != 0))
                {
                    _cargoCraneController.ReleaseCargo();
                    OnCargoRelease?.Invoke();
                    ResetLoadParameters();
                }
            }
            else if (!_cargoCraneController.IsHooked())
            {
                // Load figures are computed from the candidate's weight before _currentLoadWeight
                // is stored, so percent and overload flags are valid when OnCargoHooked fires.
                float currentLoadWeight = _cargoCraneController.CraneCargoDescriptor.Weight;
                CalculateLoadParameters(currentLoadWeight);

                _currentLoadWeight = currentLoadWeight;
                _cargoCraneController.CollectCargo(_craneDescriptor.Hook);

                OnCargoHooked?.Invoke(_cargoCraneController.CraneCargoDescriptor);
            }
        }
    }
    public void ForceReleaseCargo()
    {
        if (_cargoCraneController != null)
        {
            if (_cargoCraneController.IsHooked())
            {
                _cargoCraneController.ReleaseCargo();
                OnCargoRelease?.Invoke();
                ResetLoadParameters();
            }
        }
    }
    /// <summary>
    /// The percent includes the hook weight; e.g. cargo 2000 plus hook 200 against 4000 allowed
    /// gives 55, below both 85 and 130. An empty hook still counts its own weight. A zero allowed
    /// weight gives infinity with cargo and 0 without.
    /// </summary>
    private void CalculateLoadParameters(float currentLoadWeight)
    {
        bool hasChild = currentLoadWeight != 0;

        _maxAllowedWeight = GetMaxAllowedWeight();

        if (_maxAllowedWeight != 0)
        {
            _currentLoadPercent = (currentLoadWeight + _craneDescriptor.HookWeight) / _maxAllowedWeight * 100;
        }
        else
        {
            _currentLoadPercent = hasChild ? float.PositiveInfinity : 0;
        }
        _currentCargoWeightAllowed = currentLoadWeight <= _maxAllowedWeight;

        _currentLoadOverload = _currentLoadPercent >= 85;
        _currentLoadCriticalOverload = _currentLoadPercent >= 130;
        // With non-zero weight the candidate controller supplies the ID and height.
        _currentCargoId = !hasChild ? 0 : _cargoCraneController.CraneCargoDescriptor.ID;
        _cargoHeight = !hasChild ? 0 : _cargoCraneController.CraneCargoDescriptor.Height;
    }
    private void ResetLoadParameters()
    {
        _currentLoadWeight = 0;
        _currentLoadPercent = 0;
        _maxAllowedWeight = 0;
        _currentLoadOverload = false;
        _currentLoadCriticalOverload = false;
        _currentCargoWeightAllowed = false;
        _currentCargoId = 0;
        _cargoHeight = 0;
    }
    /// <summary>
    /// The table value is multiplied by 1000 before being compared with cargo weights.
    /// </summary>
    private float GetMaxAllowedWeight()
    {
        float radius = _craneDescriptor.Radio;
        float length = _craneDescriptor.DistanceExposed;
        return _craneDescriptor.LoadLimitsTableScriptableObject.GetWeight(radius, length) * 1000;
    }
}
