/*
 * Casts a meteor image that starts off to one side of the player and moves diagonally down until
 * it crosses its parent's local origin. It then slows every non-boss monster in its detection zone
 * and hits it. Activate chooses the side from flip, spawns the meteor under the left or right
 * activation parent, and registers a FunctionUpdater that calls Update. A FallingMeteorSpell
 * component added to the meteor gets the attribute, meteor and updater references. status marks a
 * meteor as live, so a new cast on the same instance first destroys the earlier one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Characters.Player.Magic.SpellMagic
{
  public class FallingMeteorSpell : Spells
  {
    /// <summary>
    /// Name given to the slow aura so that a later hit can find it on the same monster and replace
    /// it.
    /// </summary>
    private string NAME_AURA_EFFECT = "EffectAuraSlow";
    [Header("Атрибут магии")]
    [SerializeField] private AttributeSpell attributeSpell;
    /// <summary>
    /// Start height of the meteor in its parent's local units. distanceX sets the matching
    /// horizontal offset.
    /// </summary>
    private float distanceY = 1300f;
    private bool status;
    private float speedX;
    private float speedY;
    private float distanceX;
    private float timeElapsed;
    /// <summary>
    /// Minimum seconds between movement steps. At 60 fps each frame adds about 0.0167 s, which is
    /// more than 0.01, so the meteor moves one step every frame.
    /// </summary>
    private float timeElapsedPause = .01f;
    // Player
    private Transform positionPlayer;
    // Magic
    private Transform magicActivatePosition;
    private Transform magicActivateMeteor;
    private FunctionUpdater functionUpdater;

    #region  Init
    public override AttributeSpell AttributeSpell
    {
      get => attributeSpell;
      set => attributeSpell = value;
    }
    #endregion


    /// <summary>
    /// Finds the player by tag and caches its transform. The overload uses flip only to choose a
    /// side, and it takes the spawn point from positionPlayer, which is set here.
    /// </summary>
    public override void Activate()
    {
      GameObject player = GameObject.FindGameObjectWithTag("Player");
      positionPlayer = player.GetComponent<Transform>();
      PlayerController controller = player.GetComponent<PlayerController>();
      SpriteRenderer spriteRender = player.GetComponent<SpriteRenderer>();
      Activate(positionPlayer.position, controller.GetPositionAnimation(), spriteRender.flipX);
    }
    public override void Activate(Vector3 position, int direction, bool flip)
    {
      // The defaults describe a rightward cast: the meteor starts at x = -1200, y = 1300 and moves
      // +0.05, -0.05 per step. A flip mirrors both x values, so the meteor starts at x = +1200 and
      // moves left.
      Sprite imageMagic = ImageUI.GetEmptySprite();
      speedX = .05f;
      speedY = -.05f;
      distanceX = -1200f;
      magicActivatePosition = MagicActivateAssets.Instance.pfMagicActivateRight;
      imageMagic = AttributeSpell.ActivateRight;
      if (flip)
      {
        magicActivatePosition = MagicActivateAssets.Instance.pfMagicActivateLeft;
        imageMagic = AttributeSpell.ActivateLeft;
        speedX = -speedX;
        distanceX = -distanceX;
      }
      // A meteor still falling from the last cast ends here, with its updater.
      if (status)
        DestroyObject();
      // The chosen activation parent matters here; the local position is overwritten just below.
      magicActivateMeteor = Instantiate(MagicActivateAssets.Instance.pfMagicActivateMeteor, positionPlayer.localPosition, Quaternion.identity, magicActivatePosition);
      // Falls back to the empty sprite when the attribute has no sprite for this side.
      if (imageMagic == null)
        imageMagic = ImageUI.GetEmptySprite();
      (magicActivateMeteor.GetComponent<Image>()).sprite = imageMagic;
      magicActivateMeteor.localPosition = new Vector3(distanceX, distanceY, 0f);
      status = true;
      // The updater calls this instance's Update until DestroyObject unregisters it.
      functionUpdater = FunctionUpdater.Create(() => { Update(); });
      // The meteor's own component receives the references, but its status stays false, so its own
      // Update returns at once.
      FallingMeteorSpell meteorSpell = magicActivateMeteor.gameObject.AddComponent<FallingMeteorSpell>();
      meteorSpell.AttributeSpell = AttributeSpell;
      meteorSpell.magicActivateMeteor = magicActivateMeteor;
      meteorSpell.functionUpdater = functionUpdater;
    }
    private void Update()
    {
      if (!status) return;
      float x = magicActivateMeteor.localPosition.x;
      float y = magicActivateMeteor.localPosition.y;
      // The landing test depends on direction. Moving right (speedX >= 0), the meteor lands once
      // local x >= 0 and y <= 0. Moving left, it lands once x <= 0 and y <= 0.
      if ((speedX >= 0)
        ? (x >= 0) && (y <= 0) : (x <= 0) && (y <= 0))
      {
        EffectsSpell();
        DestroyObject();
        return;
      }
      // Movement is throttled by timeElapsedPause rather than scaled by deltaTime, so each step
      // has a fixed size.
      timeElapsed += Time.deltaTime;
      if (timeElapsed > timeElapsedPause)
      {
        // Moves in world space, while the landing test reads local coordinates.
        magicActivateMeteor.position += new Vector3(speedX, speedY);
        timeElapsed = 0f;
      }
    }

    private void EffectsSpell()
    {
      // Uses the colliders gathered by the DetectionZonePlayer on the meteor object.
      List<Collider2D> zoneDetectedObjects = magicActivateMeteor.GetComponent<DetectionZonePlayer>().GetDetectedObjects;
      Debug.Log($"Метеоритом было зацеплено {zoneDetectedObjects.Count} монстров!!!");
      // Iterates a copy, so any change to the detection list during the hits cannot disturb the
      // loop.
      foreach (Collider2D col in (zoneDetectedObjects.ToList()))
      {
        IObjectSpecificationsMonster enemy = col.GetComponent<IObjectSpecificationsMonster>();
        if (enemy != null)
        {
          // Bosses get neither the slow aura nor the damage.
          if (enemy.IsBoss) continue;
          CreateEffect(col);
          HitMonster(enemy, col);
        }
      }
    }
    /// <summary>
    /// Destroys any earlier aura with the same name before parenting a new one to the monster, so a
    /// repeat hit refreshes the aura rather than stacking it. The new aura is initialised with the
    /// spell's Step.
    /// </summary>
    private void CreateEffect(Collider2D col)
    {
      Transform effect = col.transform.Find(NAME_AURA_EFFECT);
      if (effect != null) Destroy(effect.gameObject);
      Transform positionMonster = col.GetComponent<Transform>();
      Transform auraEffect =
        Instantiate(MagicActivateAssets.Instance.pfMagicAuraEffect, positionMonster.position, Quaternion.identity, positionMonster);
      auraEffect.name = NAME_AURA_EFFECT;
      auraEffect.GetComponent<EffectSlow>().Init(AttributeSpell.Step);
    }
    /// <summary>
    /// Damage is twice PlayerCharacter.Attack, so Attack 10 deals 20. Knockback is the unit vector
    /// from this component's parent to the monster.
    /// </summary>
    private void HitMonster(IObjectSpecificationsMonster enemy, Collider2D col)
    {
      Vector3 pos = transform.parent.position;
      Vector2 direction = (col.transform.position - pos).normalized;
      enemy.OnHit(PlayerCharacter.Attack * 2, direction);
    }
    /// <summary>
    /// Clears status first so later updater calls do nothing, then destroys the meteor and
    /// unregisters the updater.
    /// </summary>
    private void DestroyObject()
    {
      Debug.Log($"Вы запустили FallingMeteor и он был удален!");
      status = false;
      Destroy(magicActivateMeteor.gameObject);
      FunctionUpdater.DestroyUpdater(functionUpdater);
    }
  }
}
