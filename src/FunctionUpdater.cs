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
    /// Destroys the updater's object at the end of the frame.
    /// </summary>
    public static void DestroyUpdater(FunctionUpdater functionUpdater)
    {
        Destroy(functionUpdater.gameObject);
    }

    private void Update()
    {
        updateFunc?.Invoke();
    }
}
