using UnityEngine;

public class AssetsPFImageMagic : MonoBehaviour
{
    public static AssetsPFImageMagic Instance { get; private set; } // инициализация

    [SerializeField] public Transform pfImageMagic;

    /// <summary>
    /// Instance is set in Awake, so only the scene's live component is assigned, not a prefab or a
    /// copy Unity constructs while loading.
    /// </summary>
    private void Awake()
    {
        Instance = this;
    }

    public Transform GetContent()
    {
        // Expects a child named "Content" directly under this object.
        return transform.Find("Content");
    }
}
