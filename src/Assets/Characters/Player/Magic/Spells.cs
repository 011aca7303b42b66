/*
 * Spell components that the player casts. FireballSpell and CriticalShotSpell pick a screen anchor
 * and sprite from a direction code, spawn a projectile under that anchor, and move it in fixed
 * steps from a FunctionUpdater until it leaves a range around the player or hits a monster.
 * AbsoluteZeroSpell keeps at most one aura on the aura canvas, and that aura puts a slow effect on
 * the first non-boss monster it touches. In each of these three spells, a second component of the
 * same class is added to the spawned object so that its trigger callback can remove the object and
 * the updater.
 */
using UnityEngine;

namespace Assets.Characters.Player.Magic
{
    [System.Serializable]
    public abstract class Spells : MonoBehaviour
    {
        public virtual AttributeSpell AttributeSpell { get; set; }
        public virtual void Activate()
        {
            Debug.Log("Активация навыка");
        }

        public virtual void Activate(Vector3 position, int direction, bool flip)
        {
            Debug.Log($"Активация навыка Vector3 = {position} direction = {direction} flip = {flip}");
        }
    }
}

namespace Assets.Characters.Player.Magic.Spell
{
    /// <summary>
    /// Straight-flying projectile: fixed damage 20, range 2 units from the player, step 0.05 units.
    /// </summary>
    public class FireballSpell : Spells
    {
        #region ПОЛЯ
        [Header("Атрибут магии")]
        [SerializeField] private AttributeSpell attributeSpell; 

        /// <summary>
        /// Field initializers, so the copy added to the projectile in Activate gets the same values
        /// without their being copied over.
        /// </summary>
        private float damage = 20;
        private int distance = 2;

        /// <summary>
        /// True while the projectile launched by this instance is alive; it gates Update and the
        /// cleanup at the start of the next cast.
        /// </summary>
        private bool status;

        private float speedX;
        private float speedY;

        /// <summary>
        /// A step is made only once the accumulated frame time exceeds this; at most one step
        /// happens per Update call, however long the frame was.
        /// </summary>
        private float timeElapsedPause = .01f;
        private float timeElapsed;

        /// <summary>
        /// Set only by the parameterless Activate, so that overload must run before the
        /// three-argument one on this instance.
        /// </summary>
        private Transform positionPlayer;
        /// <summary>
        /// Anchor transform chosen by direction; the projectile is parented to it.
        /// </summary>
        private Transform magicActivatePosition;
        private Transform magicActivate;

        private FunctionUpdater functionUpdater;
        #endregion

        #region  СВОЙСТВА
        public override AttributeSpell AttributeSpell { get => attributeSpell; set => attributeSpell = value; }
        #endregion

        #region МЕТОДЫ UNITY
        /// <summary>
        /// Needs an object tagged "Player" that carries a PlayerController and a SpriteRenderer;
        /// their animation direction and flipX pick the flight direction.
        /// </summary>
        public override void Activate()
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            positionPlayer = player.GetComponent<Transform>();
            PlayerController playerController = player.GetComponent<PlayerController>();
            SpriteRenderer spriteRenderer = player.GetComponent<SpriteRenderer>();

            Activate(positionPlayer.position, playerController.GetPositionAnimation(), spriteRenderer.flipX);
        }
        public override void Activate(Vector3 position, int direction, bool flip)
        {
            Sprite imageSpellsActivate = ImageUI.GetEmptySprite();

            // Reset on every cast because the switch below negates them for left and down, and a
            // leftover sign would carry into the next cast.
            speedX = .05f;
            speedY = .05f;

            // Direction 0 is horizontal (right, or left when flip is true), 1 is up and 2 is down.
            // For example, 0 with flip gives speedX -0.05 and speedY 0.
            switch (direction)
            {
                case 0:
                    magicActivatePosition = MagicActivateAssets.Instance.pfMagicActivateRight;
                    imageSpellsActivate = AttributeSpell.ActivateRight;
                    
                    speedY = 0;
                    if (flip)
                    {
                        magicActivatePosition = MagicActivateAssets.Instance.pfMagicActivateLeft;
                        imageSpellsActivate = AttributeSpell.ActivateLeft;
                        speedX = -speedX;
                    }
                    break;
                case 1:
                    magicActivatePosition = MagicActivateAssets.Instance.pfMagicActivateUp;
                    imageSpellsActivate = AttributeSpell.ActivateUp;
                    speedX = 0;
                    break;
                case 2:
                    speedX = 0;
                    speedY = -speedY;

                    magicActivatePosition = MagicActivateAssets.Instance.pfMagicActivateDown;
                    imageSpellsActivate = AttributeSpell.ActivateDown;
                    break;
                // Any other code keeps both speeds at 0.05 and the empty sprite, and leaves the
                // anchor from the previous cast.
                default:
                    break;
            }

            // A projectile still flying from the last cast ends here, with its updater, so the
            // new one alone is driven.
            if (status)
                DestroyObject();
            // The spawn position is overwritten two lines below: with localPosition zeroed, the
            // projectile starts exactly on its anchor.
            magicActivate = Instantiate(MagicActivateAssets.Instance.pfMagicActivate, positionPlayer.localPosition, Quaternion.identity, magicActivatePosition);
            // Keeps the Image from receiving a null sprite when the attribute has no sprite for
            // this direction.
            if (imageSpellsActivate == null)
            {
                imageSpellsActivate = ImageUI.GetEmptySprite();
            }

            magicActivate.GetComponent<UnityEngine.UI.Image>().sprite = imageSpellsActivate;
            magicActivate.localPosition = new Vector3(0, 0, 0);

            status = true;

            // The updater calls Update on this casting instance, because only it holds
            // positionPlayer and the speeds.
            functionUpdater = FunctionUpdater.Create(() => {
                Update();
            });

            // The copy on the projectile receives the trigger callbacks. It gets the projectile
            // and updater so that its DestroyObject can remove both, while its own status stays
            // false, so its Update returns at once.
            FireballSpell fireballSpell = magicActivate.gameObject.AddComponent<FireballSpell>();
            fireballSpell.AttributeSpell = AttributeSpell;
            fireballSpell.magicActivate = magicActivate;
            fireballSpell.functionUpdater = functionUpdater;
        }

        /// <summary>
        /// Objects without the monster interface, and bosses, are ignored, and the projectile keeps
        /// flying through them.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D col)
        {
            IObjectSpecificationsMonster monster = col.GetComponent<IObjectSpecificationsMonster>();

            if (monster == null)
            {
                return;
            }
            if (monster.IsBoss)
            {
                return;
            }

            // The parent here is the anchor transform, so the knockback points from the anchor to
            // the monster. For example, a monster 3 units to the right gives dir (50, 0).
            Vector3 playerPosition = base.transform.parent.position;
            Vector2 dir = (col.transform.position - playerPosition).normalized * 50;

            monster.OnHit(damage, dir);
            // A single hit ends the projectile.
            DestroyObject();
        }
        /// <summary>
        /// The range check runs before the step and uses the player's current position, so the
        /// limit moves with the player.
        /// </summary>
        private void Update()
        {
            if (!status)
            {
                return;
            }

            // speedY of zero means horizontal flight, and then the sign of speedX picks the side.
            // For example, with the player at x 1, a right-flying projectile is removed once its x
            // passes 3.
            if (speedY == 0)
            {
                float objectX = magicActivate.position.x;
                if (speedX > 0)
                {
                    float maxX = positionPlayer.position.x + distance;
                    if (objectX > maxX)
                    {
                        DestroyObject();
                        return;
                    } 
                }
                else
                {
                    float minX = positionPlayer.position.x - distance;
                    if (objectX < minX)
                    {
                        DestroyObject();
                        return;
                    } 
                }
            }
            else
            {
                float objectY= magicActivate.position.y;
                if (speedY > 0)
                {
                    float maxY = positionPlayer.position.y + distance;
                    if (objectY > maxY)
                    {
                        DestroyObject();
                        return;
                    } 
                }
                else
                {
                    float minY = positionPlayer.position.y - distance;
                    if (objectY < minY)
                    {
                        DestroyObject();
                        return;
                    } 
                }
            }

            // For example, at 60 frames a second each frame adds about 0.0167 seconds, which is
            // over 0.01, so the projectile moves 0.05 units every frame.
            timeElapsed += Time.deltaTime;
            if (timeElapsed > timeElapsedPause)
            {
                magicActivate.position += new Vector3(speedX, speedY, 0);
                timeElapsed = 0;
            }
        }
        #endregion

        /// <summary>
        /// Clears status first so that Update stops, then removes the projectile object and stops
        /// the updater that drives it.
        /// </summary>
        private void DestroyObject()
        {
            Debug.Log("Вы запустили Fireball и он был удален!");
            status = false;
            Destroy(magicActivate.gameObject);
            FunctionUpdater.DestroyUpdater(functionUpdater);
        }
    }
}

namespace Assets.Characters.Player.Magic.SpellMagic
{
    /// <summary>
    /// Aura spell: casting spawns one aura, and its copy of this component slows and consumes
    /// itself on the first non-boss monster it touches.
    /// </summary>
    public class AbsoluteZeroSpell : Spells
    {
        #region ПОЛЯ
        [Header("Атрибут магии")]
        [SerializeField] private AttributeSpell attributeSpell;

        /// <summary>
        /// The two names are how existing objects are found again with Find, so renaming the prefab
        /// instances or these strings breaks the lookups.
        /// </summary>
        private Color colorLightBlue = new Color(0, 1, 1);
        private string NAME_AURA = "AbsoluteZeroSpellAura";
        private string NAME_AURA_EFFECT = "EffectAuraSlow";

        private Transform positionPlayer;
        private Transform magicAuraActivate;
        #endregion

        #region  СВОЙСТВА
        public override AttributeSpell AttributeSpell { get => attributeSpell; set => attributeSpell = value; }
        #endregion

        #region  МЕТОДЫ
        /// <summary>
        /// UpdateAuras runs before the existence check, on every cast.
        /// </summary>
        public override void Activate()
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            positionPlayer = player.GetComponent<Transform>();

            MagicActivateAssets.Instance.UpdateAuras();
            ActivateSpell();
        }
        public override void Activate(Vector3 position, int direction, bool flip)
        {
            base.Activate(position, direction, flip);
        }

        /// <summary>
        /// Only one aura may exist: if one named NAME_AURA is already under the aura canvas, the
        /// cast does nothing.
        /// </summary>
        private void ActivateSpell()
        {
            if (ValidateAuraObject())
            {
                return;
            }

            UseAuraMultiple();

            // Only the copy on the aura has magicAuraActivate set in a way that its trigger
            // callback can destroy the aura.
            AbsoluteZeroSpell absoluteZeroSpell = magicAuraActivate.gameObject.AddComponent<AbsoluteZeroSpell>();
            absoluteZeroSpell.AttributeSpell = AttributeSpell;
            absoluteZeroSpell.magicAuraActivate = magicAuraActivate;
        }
        private bool ValidateAuraObject()
        {
            if (MagicActivateAssets.Instance.CanvasAura.Find(NAME_AURA) != null)
            {
                return true;
            }
            return false;
        }

        private void UseAuraMultiple()
        {
            // The name is set so that ValidateAuraObject finds this aura on later casts; it is
            // passed by ref, so InitDataAuraMultiple may replace the reference.
            magicAuraActivate = Instantiate(MagicActivateAssets.Instance.pfMagicAuraActivate, positionPlayer.localPosition, Quaternion.identity, MagicActivateAssets.Instance.CanvasAura);
            magicAuraActivate.name = NAME_AURA;

            MagicActivateAssets.Instance.InitDataAuraMultiple(ref magicAuraActivate, colorLightBlue);
        }

        /// <summary>
        /// Ignores non-monsters and bosses, and the aura stays for them.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D col)
        {
            IObjectSpecificationsMonster monster = col.GetComponent<IObjectSpecificationsMonster>();

            if (monster == null)
            {
                return;
            }
            if (monster.IsBoss)
            {
                return;
            }

            // Removing an earlier slow effect first leaves at most one effect of this spell per
            // monster, with the new step value.
            Transform oldEffect = col.transform.Find(NAME_AURA_EFFECT);
            if (oldEffect != null)
            {
                Destroy(oldEffect.gameObject);
            }

            Transform monsterObject = col.GetComponent<Transform>();

            Transform auraEffect = Instantiate(MagicActivateAssets.Instance.pfMagicAuraEffect, monsterObject.position, Quaternion.identity, monsterObject);
            auraEffect.name = NAME_AURA_EFFECT;
            auraEffect.GetComponent<EffectSlow>().Init(AttributeSpell.Step);

            // The aura is spent on the first hit, which allows a new cast afterwards.
            Destroy(magicAuraActivate.gameObject);
        }
        #endregion
    }

    /// <summary>
    /// Same flow as FireballSpell with a step of 0.1 units, a range of 5 units, knockback length
    /// 170 and damage taken from the player's attack.
    /// </summary>
    public class CriticalShotSpell : Spells
    {
        #region ПОЛЯ
        [Header("Атрибут магии")]
        [SerializeField] private AttributeSpell attributeSpell;

        /// <summary>
        /// Evaluated when each instance is created, so the copy added at cast time uses the attack
        /// value of that moment. For example, Attack 4 gives 40 damage.
        /// </summary>
        private float damage = PlayerCharacter.Attack * 10;
        private int distance = 5;

        private bool status;

        private float speedX;
        private float speedY;

        private float timeElapsedPause = .01f;
        private float timeElapsed;

        private Transform positionPlayer;
        private Transform magicActivatePosition;
        private Transform magicActivate;

        private FunctionUpdater functionUpdater;
        #endregion

        #region  СВОЙСТВА
        public override AttributeSpell AttributeSpell { get => attributeSpell; set => attributeSpell = value; }
        #endregion

        #region МЕТОДЫ UNITY
        public override void Activate()
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            positionPlayer = player.GetComponent<Transform>();
            PlayerController playerController = player.GetComponent<PlayerController>();
            SpriteRenderer spriteRenderer = player.GetComponent<SpriteRenderer>();

            Activate(positionPlayer.position, playerController.GetPositionAnimation(), spriteRenderer.flipX);
        }
        public override void Activate(Vector3 position, int direction, bool flip)
        {
            Sprite imageSpellsActivate = ImageUI.GetEmptySprite();

            // Twice the Fireball step per tick, so at one step per frame the shot covers its
            // 5-unit range in about 50 frames from an anchor at the player.
            speedX = .1f;
            speedY = .1f;

            switch (direction)
            {
                case 0:
                    magicActivatePosition = MagicActivateAssets.Instance.pfMagicActivateRight;
                    imageSpellsActivate = AttributeSpell.ActivateRight;

                    speedY = 0;
                    if (flip)
                    {
                        magicActivatePosition = MagicActivateAssets.Instance.pfMagicActivateLeft;
                        imageSpellsActivate = AttributeSpell.ActivateLeft;
                        speedX = -speedX;
                    }
                    break;
                case 1:
                    magicActivatePosition = MagicActivateAssets.Instance.pfMagicActivateUp;
                    imageSpellsActivate = AttributeSpell.ActivateUp;
                    speedX = 0;
                    break;
                case 2:
                    speedX = 0;
                    speedY = -speedY;

                    magicActivatePosition = MagicActivateAssets.Instance.pfMagicActivateDown;
                    imageSpellsActivate = AttributeSpell.ActivateDown;
                    break;
                default:
                    break;
            }

            if (status)
                DestroyObject();
            magicActivate = Instantiate(MagicActivateAssets.Instance.pfMagicActivate, positionPlayer.localPosition, Quaternion.identity, magicActivatePosition);
            if (imageSpellsActivate == null)
            {
                imageSpellsActivate = ImageUI.GetEmptySprite();
            }

            magicActivate.GetComponent<UnityEngine.UI.Image>().sprite = imageSpellsActivate;
            magicActivate.localPosition = new Vector3(0, 0, 0);

            status = true;

            functionUpdater = FunctionUpdater.Create(() => {
                Update();
            });

            CriticalShotSpell criticalShotSpell = magicActivate.gameObject.AddComponent<CriticalShotSpell>();
            criticalShotSpell.AttributeSpell = AttributeSpell;
            criticalShotSpell.magicActivate = magicActivate;
            criticalShotSpell.functionUpdater = functionUpdater;
        }

        private void OnTriggerEnter2D(Collider2D col)
        {
            IObjectSpecificationsMonster monster = col.GetComponent<IObjectSpecificationsMonster>();

            if (monster == null)
            {
                return;
            }
            if (monster.IsBoss)
            {
                return;
            }

            Vector3 playerPosition = base.transform.parent.position;
            // Same direction rule as FireballSpell, scaled to length 170.
            Vector2 dir = (col.transform.position - playerPosition).normalized * 170;

            monster.OnHit(damage, dir);
            DestroyObject();
        }
        /// <summary>
        /// Same range check and stepping as FireballSpell, with distance 5.
        /// </summary>
        private void Update()
        {
            if (!status)
            {
                return;
            }

            if (speedY == 0)
            {
                float objectX = magicActivate.position.x;
                if (speedX > 0)
                {
                    float maxX = positionPlayer.position.x + distance;
                    if (objectX > maxX)
                    {
                        DestroyObject();
                        return;
                    }
                }
                else
                {
                    float minX = positionPlayer.position.x - distance;
                    if (objectX < minX)
                    {
                        DestroyObject();
                        return;
                    }
                }
            }
            else
            {
                float objectY = magicActivate.position.y;
                if (speedY > 0)
                {
                    float maxY = positionPlayer.position.y + distance;
                    if (objectY > maxY)
                    {
                        DestroyObject();
                        return;
                    }
                }
                else
                {
                    float minY = positionPlayer.position.y - distance;
                    if (objectY < minY)
                    {
                        DestroyObject();
                        return;
                    }
                }
            }

            timeElapsed += Time.deltaTime;
            if (timeElapsed > timeElapsedPause)
            {
                magicActivate.position += new Vector3(speedX, speedY, 0);
                timeElapsed = 0;
            }
        }
        #endregion

        private void DestroyObject()
        {
            Debug.Log("Вы запустили CriticalShot и он был удален!");
            status = false;
            Destroy(magicActivate.gameObject);
            FunctionUpdater.DestroyUpdater(functionUpdater);
        }
    }
    /// <summary>
    /// Has only its serialized attribute and a parameterless Activate that logs the runtime type;
    /// the direction overload keeps the base logging.
    /// </summary>
    public class DivineLightSpell : Spells
    {
        #region ПОЛЯ
        [Header("Атрибут магии")]
        [SerializeField] private AttributeSpell attributeSpell;
        #endregion

        #region  СВОЙСТВА
        public override AttributeSpell AttributeSpell { get => attributeSpell; set => attributeSpell = value; }
        #endregion

        #region  МЕТОДЫ
        public override void Activate()
        {
            // Logs the runtime type only.
            Debug.Log($"Активация {GetType()}");
        }
        #endregion
    }
}
