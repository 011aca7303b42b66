using UnityEngine;

public class AssetsPFImageMagic : MonoBehaviour
{
    public static AssetsPFImageMagic Instance { get; private set; } // инициализация

    [SerializeField] public Transform pfImageMagic;

    /// <summary>
    /// Instance is set in the constructor rather than Awake, so it is assigned whenever Unity
    /// constructs the component.
    /// </summary>
    public AssetsPFImageMagic()
    {
        Instance = this;
    }

    public Transform GetContent()
    {
        // Expects a child named "Content" directly under this object.
        return transform.Find("Content").transform;
    }
}
