using UnityEngine;

/// <summary>
/// Abstract hook for triggerable, per-frame enemy behaviours.
/// </summary>
public abstract class EnemyBehaviour : MonoBehaviour {
    /// <summary>
    /// Called when something enters an EnemyRangeTrigger; subclasses start acting only after this.
    /// </summary>
    public abstract void Trigger();

    /// <summary>
    /// Subclasses may leave this empty and drive themselves from Update.
    /// </summary>
    public abstract void OnUpdate();
}
