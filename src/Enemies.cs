/*
 * Drives one enemy: stats, drops, chasing, contact damage, damage taken and death. Awake either
 * rolls fresh stats and drops by the enemy type in its tag, or restores the saved record whose
 * PrefabName matches this object's name, then refreshes the health strip. FixedUpdate pushes the
 * body toward whatever DetectionZoneMonster reports, and OnCollisionStay2D damages the player on
 * contact. The Health setter plays the hit and death animations, and Dead spawns the drops,
 * removes the enemy from the EnemyInfo asset and records the defeat in
 * PlayerCharacter.EnemyDefeated.
 */
using Assets.Characters.Enemy;
using Assets.Characters.Enemy.ScriptsEnemy;
using Assets.RandomHelp;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

public class Enemies : MonoBehaviour, IObjectSpecificationsMonster
{
    /// <summary>
    /// Set from gameObject.name in Awake; it is the key matched against saved records and against
    /// EnemyInfo entries.
    /// </summary>
    private string prefabName;

    [Header("Позиция")]
    [SerializeField] private Vector3 position;

    [Header("Имя")]
    [SerializeField] private string name;

    [Header("Характеристики")]
    [Header("Атака")]
    [SerializeField] private float attack;

    [Header("Защита")]
    [SerializeField] private float defense;

    [Header("Здоровье")]
    [SerializeField] private float health;

    [Header("Максимальное здоровье")]
    [SerializeField] private float healthMax;

    [Header("Скорость")]
    [SerializeField] private float speed;

    [Header("Интеллект")]
    [SerializeField] private float intellect;

    [Header("Удача")]
    [SerializeField] private float lucky;

    [Header("Коэффициент(0)")]
    [SerializeField] private float ratio;

    [Header("Опыта сколько дает")]
    [SerializeField] private int exp;

    [Header("Откат")]
    [SerializeField] private int rollback;
    /// <summary>
    /// Length of the knockback vector given to the player, since the direction is normalized first.
    /// </summary>
    private float knockBackForce = 2f;

    [Header("Является ли монстр боссом")]
    [SerializeField]
    private bool isBoss;
    public bool IsBoss { get { return isBoss; } }
    /// <summary>
    /// The indices stored in itemCountData point into this array, so its contents and order must
    /// agree between the run that saves and the run that restores.
    /// </summary>
    private ItemInfo[] item;


    /// <summary>
    /// itemCount holds the drop objects that Loot spawns; itemCountData holds the matching (item
    /// index, count) pairs for saving. Both lists are filled together.
    /// </summary>
    [SerializeField] private List<EnemiesItemWorld> itemCount = new List<EnemiesItemWorld>();
    public List<(int, int)> itemCountData = new List<(int, int)>();

    private DetectionZoneMonster detectionZoneMonster;
    private Rigidbody2D rb;
    private SpriteRenderer spriteRenderer;

    private List<string> nameList = new List<string>()
    {
        "Генадий",
        "Романович",
        "Розалита",
        "Крошка Папаня",
        "Семен",
        "Ерема"
    };
    private void Awake()
    {
        item = Resources.LoadAll<ItemInfo>("Item");
        // Both lists are cleared so that inspector or prefab values never mix with the rolled or
        // restored drops.
        itemCount.Clear();
        itemCountData.Clear();

        // Records the scene position; SetCharacter replaces it with the saved one when a record
        // exists.
        Position = transform.position;
        PrefabName = gameObject.name;
        DataEnemySerialized dataEnemySerialized = BinarySerializer.DeserializeEnemy();
        // An empty saved list means nothing was ever stored, so the stats are rolled fresh. With a
        // tag such as "Enemy|Slime", Split gives "Slime" at index 1. A tag without "|" makes that
        // index fail, and any other type name leaves the inspector stats as they are.
        if (dataEnemySerialized.EnemiesAll.Count == 0)
        {
            switch (tag.Split("|")[1])
            {
                case "Slime":
                    SetSlimeCharacter();
                    break;
                case "Ghost":
                    SetGhostCharacter();
                    break;
            }

            // The boss bonus belongs to freshly rolled stats only: restored stats already hold it.
            if (IsBoss)
            {
                Attack *= 1.2f;
                Speed *= 1.2f;
                Intellect *= 1.2f;
            }
        }
        else
        {
            var dataEnemy = dataEnemySerialized.EnemiesAll.FirstOrDefault(x => x.PrefabName == gameObject.name);
            // Returning here also skips OnHit(0), so the health strip keeps its prefab fill.
            if (dataEnemy == null)
            {
                Debug.LogWarning("Что-то пошло не так при сохранение данных о монстре! Enemies");
                return;
            }
            // SetCharacter appends to the two drop lists, which Awake has just emptied.
            SetCharacter(dataEnemy);
        }

        // Zero damage only refreshes the strip through Health / HealthMax; the Hit trigger fires
        // only when health drops, but a stored health of 0 or below still starts the death
        // animation.
        OnHit(0);
    }

    private void Start()
    {
        detectionZoneMonster = GetComponentInChildren<DetectionZoneMonster>();
        rb = GetComponent<Rigidbody2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void FixedUpdate()
    {
        // detectionZoneMonster, rb and spriteRenderer are fetched in Start, which Unity runs
        // before the first FixedUpdate.
        Collider2D detectedColider = detectionZoneMonster.GetDetectedObject();
        if (detectedColider != null)
        {
            if (detectedColider?.transform.position == null)
                return;
            Vector3 direction = (detectedColider.transform.position - transform.position).normalized;
            spriteRenderer.flipX = direction.x < 0;

            // Force is direction * speed * 1000 * deltaTime; inside FixedUpdate deltaTime is the
            // fixed step. A slime (speed 0.2) on a 0.02 s step gets a push of 4 every step for as
            // long as the player stays in the zone.
            rb.AddForce(direction * speed * 1000f * Time.deltaTime);
        }
    }

    /// <summary>
    /// Unity calls this every physics step while the bodies touch, so the player takes the full
    /// Attack value again on each step of contact.
    /// </summary>
    private void OnCollisionStay2D(Collision2D col)
    {
        if (col.collider.tag != "Player")
            return;

        IDamageble damageble = col.collider.GetComponent<IDamageble>();
        if (damageble != null)
        {
            // Pushes the player away from this enemy, with length knockBackForce.
            Vector2 direction = (col.transform.position - transform.position).normalized;
            Vector2 knockback = direction * knockBackForce;
            damageble.OnHit(Attack, knockback);
        }
    }

    // Свойства
    public string PrefabName { get { return prefabName; } set { prefabName = value; } }
    public Vector3 Position { get { return position; } set { position = value; } }
    public string Name { get { return name; } set { name = value; } }
    public float Attack { get { return attack; } set { attack = value; } }
    public float Defense { get { return defense; } set { defense = value; } }
    /// <summary>
    /// Every write goes through animation logic, so assigning a value here is not the same as
    /// writing the field.
    /// </summary>
    public float Health
    {
        get
        {
            return health;
        }
        set
        {
            // A lower value fires "Hit". At 0 or below the BoxCollider2D is disabled and "IsDead"
            // is set; the object itself is destroyed only in Dead.
            var animator = GetComponent<Animator>();

            // Проигрывать анимацию, если были нанесены повреждения
            if (value < health)
            {
                animator.SetTrigger("Hit");
            }

            health = value;
            if (health <= 0)
            {
                GetComponent<BoxCollider2D>().enabled = false;

                animator.SetBool("IsDead", true);
                Debug.Log("Animation IsDead");
            }
        }
    }
    public float Speed { get { return speed; } set { speed = value; } }
    public float Intellect { get { return intellect; } set { intellect = value; } }
    public float Lucky { get { return lucky; } set { lucky = value; } }
    public float HealthMax { get { return healthMax; } set { healthMax = value; } }
    public int Exp { get { return exp; } set { exp = value; } }
    /// <summary>
    /// Stored rounded to two decimals, e.g. 0.456 becomes 0.46.
    /// </summary>
    public float Ratio { get { return ratio; } set { ratio = (float)Math.Round(value, 2); } }
    public int Rollback { get { return rollback; } set { rollback = value; } }
    // Конец свойства

    public List<EnemiesItemWorld> GetItemCountWorldSpawn()
    {
        return itemCount;
    }

    /// <summary>
    /// Applies a saved record: it moves the transform to the saved coordinates and rebuilds both
    /// drop lists from the stored (index, count) pairs.
    /// </summary>
    public void SetCharacter(DataEnemySerialized.DataEnemy dataEnemy)
    {
        Position = new Vector3(dataEnemy.X, dataEnemy.Y, dataEnemy.Z);
        this.transform.position = Position;
        Name = dataEnemy.Name;
        Attack = dataEnemy.Attack;
        Defense = dataEnemy.Defense;
        // Health is assigned before HealthMax and through the setter, so a saved value below the
        // current one fires "Hit", and a value of 0 or below starts the death animation.
        Health = dataEnemy.Health; // Здоровье
        HealthMax = dataEnemy.HealthMax; // Здоровье
        Speed = dataEnemy.Speed; // Скорость
        Intellect = dataEnemy.Intellect; // Интелект
        Lucky = dataEnemy.Lucky; // Счастье
        Exp = dataEnemy.Exp;
        Ratio = dataEnemy.Ratio;
        Rollback = dataEnemy.Rollback;

        foreach (var itemData in dataEnemy.ItemCountData)
        {
            itemCount.Add(new EnemiesItemWorld(item[itemData.Item1], itemData.Item2));
            itemCountData.Add(itemData);
        }
    }

    /// <summary>
    /// Rolls slime stats through the property setters. Attack = round(NextDouble*0.6 + 0.2, 2),
    /// giving 0.2–0.8 (NextDouble 0.5 gives 0.5). Exp comes from Next(10, 20), so 10–19, since the
    /// upper bound is exclusive.
    /// </summary>
    public void SetSlimeCharacter()
    {
        Random rand = new Random();
        Name = nameList[rand.Next(0, nameList.Count)] + "(Слизь)"; // Имя
        Attack = (float)Math.Round((rand.NextDouble() * 0.6) + (0.2), 2); // Атака 
        Defense = (float)Math.Round((rand.NextDouble() * 0.04) + (0.01), 2); // Защита ( от 1% до 5% )
        Health = 60; // Здоровье
        HealthMax = 60; // Здоровье
        Speed = 0.2f; // Скорость
        Intellect = 0.2f; // Интелект
        Lucky = 2; // Счастье
        Exp = rand.Next(10, 20); // Опыт

        //Item
        if (Randoms.Probability(60))
        {
            var a = rand.Next(1, 5);//Зелье 1
            itemCount.Add(new EnemiesItemWorld(item[1], a));
            // Each drop records in itemCountData its (index, count) pair, which the save writes
            // and SetCharacter reads back.
            itemCountData.Add((1, a));
        }

        if (Randoms.Probability(10))
        {
            var a = rand.Next(1, 3);//Зелье 2
            itemCount.Add(new EnemiesItemWorld(item[2], a));
            itemCountData.Add((2, a));
        }

        if (Randoms.Probability(10))
        {
            itemCount.Add(new EnemiesItemWorld(item[5], 1));
            itemCountData.Add((5, 1));
        }
        // Final Item
    }

    /// <summary>
    /// Writes the backing fields directly instead of the properties, so the Health setter's
    /// animations do not run here. Attack falls in 1.0–1.6, defense in 0.1–0.2 and exp in 300–599.
    /// </summary>
    public void SetGhostCharacter()
    {
        Random rand = new Random();
        name = nameList[rand.Next(0, nameList.Count)] + "(Призрак)"; // Имя
        attack = (float)Math.Round((rand.NextDouble() * 0.6) + 1, 2); // Атака 
        defense = (float)Math.Round((rand.NextDouble() * 0.1) + (0.1), 2); // Защита
        health = 100;
        healthMax = 100;
        speed = 1.5f;
        intellect = 1.6f;
        lucky = 10;
        exp = rand.Next(300, 600);

        //Item
        if (Randoms.Probability(100))
        {
            // Next(5, 10) gives 5–9 and Next(3, 5) below gives 3–4.
            var a = rand.Next(5, 10);
            itemCount.Add(new EnemiesItemWorld(item[1], a));
            itemCountData.Add((1, a));
        }

        if (Randoms.Probability(50))
        {
            var a = rand.Next(3, 5);
            itemCount.Add(new EnemiesItemWorld(item[2], a));
            itemCountData.Add((2, a));
        }

        if (Randoms.Probability(30))
        {
            itemCount.Add(new EnemiesItemWorld(item[5], 1));
            itemCountData.Add((5, 1));
        }

        if (Randoms.Probability(30))
        {
            itemCount.Add(new EnemiesItemWorld(item[4], 1));
            itemCountData.Add((4, 1));
        }

        if (Randoms.Probability(1))
        {
            itemCount.Add(new EnemiesItemWorld(item[3], 1));
            itemCountData.Add((3, 1));
        }
        // Final Item
    }

    /// <summary>
    /// The Health setter handles animation and death. The strip is looked up as child "Canvas" then
    /// "Strip"; if it is missing only the health changes. For example, 15 damage on 60/60 leaves 45
    /// and a fill of 0.75.
    /// </summary>
    public void OnHit(float damage)
    {
        Health -= damage;

        Image strip = transform?.Find("Canvas")?.Find("Strip")?.GetComponent<Image>();
        if (strip == null)
        {
            return;
        }

        strip.fillAmount = Health / HealthMax;
    }

    /// <summary>
    /// Player-facing hit path: bosses return at once and take neither damage nor knockback here.
    /// Defense is turned into a miss chance, e.g. 0.03 becomes 3, and a successful roll ends the
    /// hit before any force or damage.
    /// </summary>
    public void OnHit(float damage, Vector2 knockback)
    {
        if (IsBoss)
        {
            return;
        }
        var procents = Defense * 100;
        if (Randoms.Probability(procents))
        {
            Debug.Log($"Вы промазали! У монстра было {procents}% защиты");
            return;
        }

        Debug.Log("Вы ударили и отбросили монстра!");
        rb.AddForce(knockback, ForceMode2D.Impulse);
        OnHit(damage);
    }

    /// <summary>
    /// Loot runs first because it needs itemCount and transform.position; Unity carries out Destroy
    /// only at the end of the frame.
    /// </summary>
    public void Dead()
    {
        Loot();
        DeadMonsterIsAll();
        Destroy(gameObject);
    }

    /// <summary>
    /// Removes the first EnemyInfo entry whose name equals PrefabName and records that name as
    /// defeated.
    /// </summary>
    private void DeadMonsterIsAll()
    {
        EnemyInfo enemies = Resources.Load<EnemyInfo>("Enemies/Enemies_all");
        foreach (var enemy in enemies.Enemies)
        {
            if (enemy.name == PrefabName)
            {
                enemies.Enemies.Remove(enemy);
                PlayerCharacter.EnemyDefeated.Add(PrefabName);
                // Returning right after Remove ends the loop, so the collection is not enumerated
                // again once it has changed.
                return;
            }
        }
    }

    /// <summary>
    /// Spawns every stored drop at a random offset of up to 0.5 on x and y around the enemy. Each
    /// EnemiesItemWorld is walked by index over its ItemWorld and Count entries in step.
    /// </summary>
    public void Loot()
    {
        Random r = new Random();

        foreach (var item in itemCount)
        {
            for (int i = 0; i < item.ItemWorld.Count(); i++)
            {
                var x = (float)r.NextDouble() + -0.5f;
                var y = (float)r.NextDouble() + -0.5f;
                ItemWorld.SpawnItemWorld(transform.position + new Vector3(x, y, 0), item.ItemWorld[i], item.Count[i]);
            }
        }
    }
}
