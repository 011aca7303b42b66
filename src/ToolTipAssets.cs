using UnityEngine;


/// <summary>
/// ФАБРИКА ToolTip
/// </summary>
public class ToolTipAssets : MonoBehaviour
{
    
    [SerializeField] public Transform pfUpToolTip;
    /// <summary>
    /// Set from the constructor, so the last created instance wins.
    /// </summary>
    public static ToolTipAssets Instance { get; private set; }


    public ToolTipAssets()
    {
        // Assigned in the constructor rather than in Awake, so it is set as soon as Unity creates
        // the component.
        Instance = this;
    }
}
