/*
 * Handles damage, death and respawn for this object, keeping health in the static PlayerCharacter
 * instead of a field of its own. OnHit first rolls a miss chance from PlayerCharacter.Defense. On
 * a hit it lowers Health, whose setter plays the hit animation and calls Defeated at zero or
 * below, and it can start an invincibility window that FixedUpdate counts down. Start must run
 * before any hit, since it fetches the Animator and Rigidbody2D that the hit code uses.
 */
using System;
using System.Linq;
using Assets;
using Assets.BinarySerializer;
using Assets.BinarySerializer.ModelsSave;
using Assets.Characters.Enemy;
using Assets.RandomHelp;
using UnityEngine;

public class DamageCharacter : MonoBehaviour, IDamageble
{
    [Header("Может ли объект быть бессмертным")]
    [SerializeField] private bool canTurnInvincible = true;

    [Header("Сколько секунд объект бессмертен")]
    [SerializeField] private float invincibilityTime = 0.3f;
    private Animator animator;
    private Rigidbody2D rb;

    [SerializeField] private Collider2D physicCollider;

    private bool target = true;

    private bool IsDead;
    private float invincibleTimeElapsed = 0;
    private bool invincible = false;

    private void Start()
    {
        animator = GetComponent<Animator>();
        animator.SetBool("IsDead", false);
        rb = GetComponent<Rigidbody2D>();
    }

    public float Health 
    {
        get => PlayerCharacter.Health;
        set
        {
            Debug.Log($"Здоровье получено {value}");
            // The old value is compared before it is overwritten, so only a decrease plays Hit;
            // healing, or setting the same value, does not.
            if (value < PlayerCharacter.Health)
            {
                Hit();
            }
            PlayerCharacter.Health = value;

            // This runs on every assignment of zero or less, so further damage after death calls
            // Defeated again.
            if(PlayerCharacter.Health <= 0)
            {
                Defeated();
            }
        }
    }

    public bool Targetable 
    {
        get => target;
        set
        {
            target = value;
            // Turning off both simulation and the collider stops physics and contact, so a
            // defeated object is no longer pushed or hit by collisions.
            rb.simulated = value;
            physicCollider.enabled = value;
        } 
    }

    public bool Invincible 
    { 
        get => invincible;
        set
        {
            invincible = value;
            if(invincible)
            {
                // Turning invincibility on restarts the timer, so each new hit gets a full
                // invincibilityTime window.
                invincibleTimeElapsed = 0;
            }
        }
    }

    public void Defeated()
    {
        animator.SetBool("IsDead", true);
        Targetable = false;
    }

    public void Reborn()
    {
        SpawnPointInfo spawnPoint = Resources.Load<SpawnPointInfo>("Player/PlayerPoint");
        Inventory inventory = Resources.Load<Inventory>("Inventory/Inventory");
        ItemInfo[] itemInfos = Resources.LoadAll<ItemInfo>("Item");

        System.Random random = new System.Random();
        for (int i = 0; i < 3; i++)
        {
            // Next(i, 20) picks a slot from i to 19, and picks can repeat, so one to three
            // distinct slots are emptied. Each picked slot gets a count of 0 and the item whose Id
            // is 0; First throws if no loaded item has that Id.
            int slot = random.Next(i, 20);
            inventory.InventoryList[slot].Count = 0;
            inventory.InventoryList[slot].ItemObject = itemInfos.First(x => x.Id == 0);
            Debug.Log($"Вы потеряли в инвентаре {slot}");
        }
        SaveInventory(inventory);

        // Health is written straight to PlayerCharacter rather than through the Health property,
        // so neither the hit animation nor the defeat check runs.
        PlayerCharacter.Health = PlayerCharacter.HealthMax;
        animator.SetBool("IsDead", false);
        Targetable = true;
        transform.localPosition = new Vector3(spawnPoint.X, spawnPoint.Y);
    }

    private void SaveInventory(Inventory inventory)
    {
        // Сериализация
        DataInventorySerialized dataInventorySerialized = new DataInventorySerialized();
        dataInventorySerialized.Save(inventory);
        BinarySerializer.SerializePlayerInventory(dataInventorySerialized);
    }

    public void Hit()
    {
        animator.SetTrigger("Hit");
    }

    public void RemoveObject()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Получить урон
    /// </summary>
    public void OnHit(float damage, Vector2 knockback)
    {
        if (!Invincible)
        {
            // Defense is read as a fraction, so 0.25 passes 25 to Randoms.Probability, and a true
            // result makes the attack miss.
            float probability = PlayerCharacter.Defense * 100;
            if (Randoms.Probability(probability))
            {
                Debug.Log($"Монстр промазал у вас было {probability}");
                // A miss returns before the invincibility step, so it grants no protection window.
                return;
            }
            Health -= damage;
            rb.AddForce(knockback, ForceMode2D.Impulse);

            //Если будет бессмертие
            if (canTurnInvincible)
            {
                Invincible = true;
            }
        }
    }

    /// <summary>
    /// This works like the knockback overload but applies no impulse.
    /// </summary>
    public void OnHit(float damage)
    {
        if (!Invincible)
        {
            float probability = PlayerCharacter.Defense * 100;
            if (Randoms.Probability(probability))
            {
                Debug.Log($"Монстр промазал у вас было {probability}");
                return;
            }

            Health -= damage;

            //Если будет бессмертие
            if (canTurnInvincible)
            {
                Invincible = true;
            }
        }
    }

    public void FixedUpdate()
    {
        if (Invincible)
        {
            // Inside FixedUpdate, Time.deltaTime gives the fixed step, and the flag clears on the
            // first step where the sum passes invincibilityTime.
            invincibleTimeElapsed += Time.deltaTime;
            if (invincibleTimeElapsed > invincibilityTime)
            {
                Invincible = false;
            }
        }
    }
}
