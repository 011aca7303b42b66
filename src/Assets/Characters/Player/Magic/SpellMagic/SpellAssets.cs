using UnityEngine;

namespace Assets.Characters.Player.Magic.SpellMagic
{
  /// <summary>
  /// Holds the sprites and prefab for the magic slot numbers. Instance points to the scene's
  /// component that woke last.
  /// </summary>
  public class SpellAssets : MonoBehaviour
  {
    [Header("Указывают какой слот магии занят")]
    [SerializeField] public Sprite number1;
    [SerializeField] public Sprite number2;
    [SerializeField] public Sprite number3;
    [SerializeField] public Transform pfNumberSlot;
    public static SpellAssets Instance { get; private set; }
    private void Awake()
    {
      Instance = this;
    }
  }
}
