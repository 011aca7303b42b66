using System;
using UnityEngine;

/// <summary>
/// Calls one action every frame from its own GameObject, so plain classes and spells can run
/// per-frame code without a component of their own.
/// </summary>
public class FunctionUpdater : MonoBehaviour
{
    // Действие, которое вызывается каждый кадр
    private Action updateFunc;

    /// <summary>
    /// Makes a new GameObject in the current scene whose updater calls the action every Update;
    /// it dies with the scene.
    /// </summary>
    public static FunctionUpdater Create(Action updateFunc)
    {
        GameObject updaterObject = new GameObject("FunctionUpdater");
        FunctionUpdater functionUpdater = updaterObject.AddComponent<FunctionUpdater>();
        functionUpdater.updateFunc = updateFunc;
        return functionUpdater;
    }

    /// <summary>
    /// Destroys the updater's object. The action is dropped at once, so it is not called again even
    /// later in the same frame; a null or already destroyed updater is ignored.
    /// </summary>
    public static void DestroyUpdater(FunctionUpdater functionUpdater)
    {
        if (functionUpdater == null)
            return;

        functionUpdater.updateFunc = null;
        Destroy(functionUpdater.gameObject);
    }

    private void Update()
    {
        updateFunc?.Invoke();
    }
}
