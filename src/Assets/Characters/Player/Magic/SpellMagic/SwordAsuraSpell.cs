/*
 * Places a single red aura named SwordAsuraSpellAura under the aura canvas and keeps it for about
 * 25 seconds. Activate finds the player, refreshes the auras, then calls ActivateSpell, which does
 * nothing if an aura with that name already exists. Otherwise it spawns the aura and adds a
 * SwordAsuraSpell component to it with status true. That component's Update counts down and then
 * destroys the aura object.
 */
using UnityEngine;

namespace Assets.Characters.Player.Magic.SpellMagic
{
  public class SwordAsuraSpell : Spells
  {
    private string NAME_AURA = "SwordAsuraSpellAura";
    [Header("Атрибут магии")]
    [SerializeField] private AttributeSpell attributeSpell;
    private bool status;
    /// <summary>
    /// Lifetime in whole seconds, while secondTime counts down each second. After 25 ticks, roughly
    /// 25 s, the aura is destroyed.
    /// </summary>
    private int second = 25;
    private float secondTime = 1f;
    private Color colorRed = Color.red;
    // Player
    private Transform positionPlayer;

    // Effects
    private Transform magicAuraActivate;

    #region  Init
    public override AttributeSpell AttributeSpell
    {
      get => attributeSpell;
      set => attributeSpell = value;
    }
    #endregion

    public override void Activate()
    {
      GameObject player = GameObject.FindGameObjectWithTag("Player");
      positionPlayer = player.GetComponent<Transform>();
      MagicActivateAssets.Instance.UpdateAuras();
      ActivateSpell();
    }
    public override void Activate(Vector3 position, int direction, bool flip)
    {
      // The positional overload defers entirely to the base Spells implementation.
      base.Activate(position, direction, flip);
    }
    private void ActivateSpell()
    {
      // The name lookup makes a cast a no-op while an aura is already on the canvas.
      if ((MagicActivateAssets.Instance.CanvasAura.Find(NAME_AURA)) != null) return;
      UseAuraMultiple();
      SwordAsuraSpell swordAsuraSpell = magicAuraActivate.gameObject.AddComponent<SwordAsuraSpell>();
      swordAsuraSpell.AttributeSpell = AttributeSpell;
      swordAsuraSpell.magicAuraActivate = magicAuraActivate;
      swordAsuraSpell.status = true;
    }
    private void UseAuraMultiple()
    {
      Transform canvasAura = MagicActivateAssets.Instance.CanvasAura;
      magicAuraActivate = Instantiate(
        MagicActivateAssets.Instance.pfMagicAuraActivate,
        positionPlayer.localPosition, Quaternion.identity, canvasAura);
      magicAuraActivate.name = NAME_AURA;
      // The new aura is passed by ref together with the red colour for setup.
      MagicActivateAssets.Instance.InitDataAuraMultiple(ref magicAuraActivate, colorRed);
    }
    private void Update()
    {
      if (!status) return;
      secondTime -= Time.deltaTime;
      if (secondTime <= 0f)
      {
        second--;
        // Destroys the aura object that carries this component, which frees the name so that the
        // next cast can spawn a new aura.
        if (second <= 0) Destroy(gameObject);
        secondTime = 1f;
      }
    }
  }
}
