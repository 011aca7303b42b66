using UnityEngine;


/// <summary>
/// ФАБРИКА ToolTip
/// </summary>
public class ToolTipAssets : MonoBehaviour
{
    
    [SerializeField] public Transform pfUpToolTip;
    /// <summary>
    /// Set in Awake, so the scene's component that woke last wins.
    /// </summary>
    public static ToolTipAssets Instance { get; private set; }


    private void Awake()
    {
        Instance = this;
    }
}
