/*
 * Runs a turn-based battle between the player and one enemy, whose stats come from a battle asset
 * loaded from Resources. Turns pass back and forth through two events: OnMotionCompletedEnemy
 * refreshes the player's panel and enables the action buttons, and OnMotionCompleted lets the
 * enemy buff itself and start its attack animation. Attack, Defense and Run each start a timed
 * round in which six random letter keys must be pressed. Every full set earns a Ratio bonus until
 * the player's Intellect is used up, and TimeUpdate applies the result when the countdown runs
 * out. Animation callbacks deal the damage and pass the turn on. Spell effects are kept in the
 * static stepSlot, and their remaining turns are stored as numbers in spawned UI icons, which
 * MagicGainUpdate counts down each turn.
 */
using Assets.Characters.Player;
using Assets.Characters.Player.Magic;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameKeyboards : MonoBehaviour
{
    private const string animatorIsAttack = "IsAttack";
    private const string animatorIsMoving = "IsMoving";

    [Header("Player")]
    [Header("Текст: Имя")]
    [SerializeField]
    private TMPro.TextMeshProUGUI txtName;                   //Имя персонажа
    [Header("Текст: Атаки")]
    [SerializeField]
    private TMPro.TextMeshProUGUI txtAttack;                 //Сила атаки
    [SerializeField]
    private TMPro.TextMeshProUGUI txtAttackEquipment;                 //Сила атаки при одетом снаряжении
    [Header("Текст: Защиты")]
    [SerializeField]
    private TMPro.TextMeshProUGUI txtDefense;                //Сила защиты  
    [SerializeField]
    private TMPro.TextMeshProUGUI txtDefenseEquipment;                //Сила защиты при одетом снаряжении
    [Header("Текст: Коэффициент")]
    [SerializeField]
    private TMPro.TextMeshProUGUI txtRatio;                  //Коэффициент
    [Header("Текст: Времени")]
    [SerializeField]
    private TMPro.TextMeshProUGUI txtTime;                   //Время до принятия решения
    [Header("Canvas: Коэффициент")]
    [SerializeField]
    private Canvas canvasKoef;
    [Header("Текст: Кол-во усилений от keyboard")]
    [SerializeField]
    private TMPro.TextMeshProUGUI txtKoefCount;
    [Header("Текст: макс. кол-во усилений от keyboard")]
    [SerializeField]
    private TMPro.TextMeshProUGUI txtKoefCountMax;
    /// <summary>
    /// Holds only the most recently spawned damage or block label; each new label replaces this
    /// reference, so later Destroy calls remove just the latest one.
    /// </summary>
    private GameObject textDamage;
    //Player
    [Header("Text: xp")]
    [SerializeField]
    private TMPro.TextMeshProUGUI txtHP;
    [Header("Text: макс. xp")]
    [SerializeField]
    private TMPro.TextMeshProUGUI txtHPMax;
    [Header("Image: полоска xp")]
    [SerializeField]
    private Image hp_strip;
    [Header("Объект: спрайт игрока")]
    [SerializeField]
    private GameObject spritePlayer;                 //Спрайт player'a
    [Header("Text: маны")]
    [SerializeField]
    private TMPro.TextMeshProUGUI txtMana;
    [Header("Text: макс. маны")]
    [SerializeField]
    private TMPro.TextMeshProUGUI txtManaMax;
    [Header("Image: полоска маны")]
    [SerializeField]
    private Image mana_strip;
    /// <summary>
    /// Overwritten in Start with the sprite's real position; the player returns here after
    /// attacking, and the player's damage labels are placed relative to it.
    /// </summary>
    private Vector3 posStart = new Vector3(0, 0, 0);    //Стартовая позиция игрока при входе в сцену и после удара
    private Transform playerPos;                         //Позиция игрока
    private SpriteRenderer renderPlayer;
    private Animator playerAnimator;
    //Monster
    [Header("Text: xp монстра")]
    [SerializeField]
    private TMPro.TextMeshProUGUI txtHPEnemy;
    [Header("Text: xp монстра макс")]
    [SerializeField]
    private TMPro.TextMeshProUGUI txtHPMaxEnemy;
    [Header("Image: полоска xp монстра")]
    [SerializeField]
    private Image hp_stripEnemy;
    [Header("Text: полоска xp монстра")]
    [SerializeField]
    private GameObject spriteEnemy;                 //Спрайт монстра
    private Transform enemyPos;                         //Позиция монстра
    private SpriteRenderer renderEnemy;
    private Vector3 posMonsterStart = new Vector3(0, 0, 0);    //Стартовая позиция монстра при входе в сцену и после удара
    private Animator enemyAnimator;

    private GameObject butAttack;
    private GameObject butDefense;
    private GameObject butRun;

    private EnemyButtle enemyButtle;

    Enemies enemy;
    Player player;
    /// <summary>
    /// Must equal the number of keyboardNImage/keyboardNText objects; Update also checks slots 0 to
    /// 5 by hand, so a different value needs matching changes there.
    /// </summary>
    int COUNTKEY = 6; // КОЛ-ВО КЛАВИШ НАЖАТИЙ ЗА СТАВКУ

    /// <summary>
    /// The player's base Ratio, captured once in Start; TimeUpdate restores it after every round,
    /// so key bonuses never carry over into the next round.
    /// </summary>
    private float ratioTime;
    private List<char> listKeyboards;
    private List<KeyCode> keyCodes;
    /// <summary>
    /// Reset to -1 in Start and whenever a round's timer expires.
    /// </summary>
    private int COUNTKOEFKEY = -1;

    /// <summary>
    /// Countdown in seconds for the current key round, reduced by Time.deltaTime on every frame the
    /// round is active.
    /// </summary>
    private float time;
    /// <summary>
    /// Indexed by the player's completed key sets, or by the floor of the enemy's Intellect. Enemy
    /// Intellect 2.7 gives index 2, so 0.05, and enemy Attack 10 becomes 10.5; Intellect must stay
    /// below 10 to stay in range.
    /// </summary>
    private List<float> koefListAttack = new List<float>()
    {
         0.02f, 0.03f, 0.05f, 0.1f, 0.15f, 0.2f, 0.4f, 0.8f, 1.5f, 3f
    };
    private List<float> koefListDefence = new List<float>()
    {
        0.001f, 0.002f, 0.005f, 0.01f, 0.03f, 0.08f, 0.12f, 0.24f, 0.5f, 0.7f
    };

    /// <summary>
    /// True only during a key round; Update then handles key input instead of refreshing the HP and
    /// mana bars.
    /// </summary>
    private bool isKeyboards = false;                   //Проигрывать ли анимацию с нажатием клавишь
    /// <summary>
    /// 0 means no round is running, 1 an attack round, 2 a defense round and -1 a run attempt;
    /// TimeUpdate and Update branch on this value.
    /// </summary>
    private int statusFight = 0;
    /// <summary>
    /// A wrong key press locks input for timePause seconds; timeElapsed counts toward it while the
    /// round timer keeps running.
    /// </summary>
    private float timePause = .2f;
    private float timeElapsed = 0;
    private bool isPause;
    #region Магия
    [Header("MagicSlot: слоты для магии")]
    [SerializeField]
    private MagicSlot magicSlot;

    /// <summary>
    /// One entry per magic slot, holding the spell whose effects are still running; being static,
    /// it is shared by every instance and keeps its contents across scene loads while the process
    /// lives.
    /// </summary>
    static private List<Spells> stepSlot = new List<Spells>() { null, null, null }; // Примимается ходов
    static private Dictionary<int, float> stepReturns = new Dictionary<int, float>();
    /// <summary>
    /// Holds the enemy Defense from before a DefenseMonsterResult effect replaced it; there is only
    /// one value, so a second activation overwrites the first.
    /// </summary>
    static private float savedDefenseMonster = 0f;
    #endregion
    #region Обновление состояния боя
    /// <summary>
    /// OnMotionCompleted signals that the player's move is over and the enemy acts;
    /// OnMotionCompletedEnemy signals the reverse.
    /// </summary>
    public event EventHandler OnMotionCompleted;
    public event EventHandler OnMotionCompletedEnemy;

    private void Awake()
    {
        // Subscribing here, before Start runs, ensures that the invoke at the end of Start reaches
        // the player-turn handler.
        enemyButtle = Resources.Load<EnemyButtle>("Enemies/Buttle/EnemyButtle");
        enemy = enemyButtle.Enemies;
        OnMotionCompleted += GameKeyboards_OnMotionCompleted;
        OnMotionCompletedEnemy += GameKeyboards_OnMotionCompletedEnemy;
    }

    private void OnDestroy()
    {
        OnMotionCompleted -= GameKeyboards_OnMotionCompleted;
        OnMotionCompletedEnemy -= GameKeyboards_OnMotionCompletedEnemy;
    }

    /// <summary>
    /// Begins the player's turn. Every invoke in this class passes this, so the null check only
    /// skips external calls without a sender. The time label is set to 15 × Speed;
    /// GameKeyboardsStart later parses it back as the round's countdown.
    /// </summary>
    private void GameKeyboards_OnMotionCompletedEnemy(object sender, System.EventArgs e)
    {
        Debug.Log("Enemy закончил свой ход!Ходит Player");
        if (sender != null)
        {
            txtName.text = PlayerCharacter.Name;
            txtAttack.text = Math.Round(player.Attack, 2).ToString();
            txtAttackEquipment.text = $"+{PlayerEquipment.Attack}";
            txtDefense.text = $"{Math.Round(player.Defense * 100, 1)}%";
            txtDefenseEquipment.text = $"+{PlayerEquipment.Defense}%";
            txtRatio.text = $"{Math.Round(player.Ratio * 100, 2)}%";
            txtTime.text = (15 * player.Speed).ToString();
            txtMana.text = PlayerCharacter.Mana.ToString();
            // Multiplying by 1f forces float division, so 3 of 10 mana fills 0.3 of the bar rather
            // than 0.
            mana_strip.fillAmount = (PlayerCharacter.Mana * 1f) / PlayerCharacter.ManaMax;
            isEnabledButton(true);
        }
    }

    /// <summary>
    /// Runs the enemy's turn. A frozen enemy (Rollback &gt; 0) skips it: spell durations tick,
    /// Rollback drops by one, and the turn goes straight back to the player.
    /// </summary>
    private void GameKeyboards_OnMotionCompleted(object sender, System.EventArgs e)
    {
        Debug.Log("Player закончил свой ход! Ходит Enemy");
        if (sender != null)
        {
            Debug.Log("Enemy.Rollback = " + enemy.Rollback);
            if (enemy.Rollback > 0)
            {
                MagicGainUpdate();
                enemy.Rollback--;
                OnMotionCompletedEnemy?.Invoke(this, System.EventArgs.Empty);
                return;
            }
            // Otherwise the enemy randomly buffs Attack or Defense. The buff compounds every turn:
            // Attack 10 with Intellect 3 (0.1) becomes 11, then 12.1.
            System.Random random = new System.Random();
            txtName.text = enemy.Name;
            txtAttack.text = Math.Round(enemy.Attack, 2).ToString();
            txtDefense.text = $"{Math.Round(enemy.Defense * 100, 1)}%";
            txtTime.text = (10 * enemy.Speed).ToString();
            // Next(0, 2) excludes its upper bound, so ind is 0 or 1 and exactly one of the cases
            // always runs.
            int ind = random.Next(0, 2);
            switch (ind)
            {
                case 0:    //Атака
                    float koefAttack = koefListAttack[(int)Math.Floor(enemy.Intellect)];
                    txtRatio.text = $"{(koefAttack * 100)}%";
                    enemy.Attack += enemy.Attack * koefAttack;
                    break;
                case 1:    //Защита
                    float koefDefence = koefListDefence[(int)Math.Floor(enemy.Intellect)];
                    txtRatio.text = $"{(koefDefence * 100)}%";
                    enemy.Defense += enemy.Defense * koefDefence;
                    break;
            }
            // Only starts the animation. Damage comes later through IsAttackEnemyAnimationStart,
            // and PerehodEnemy hands the turn back.
            AnimationEnemy();
            MagicGainUpdate();
            isEnabledButton(false);
        }
    }
    #endregion
    private void Start()
    {
        // Resets the time scale in case the scene was entered with time stopped, because the
        // countdown depends on Time.deltaTime.
        Time.timeScale = 1;
        COUNTKOEFKEY = -1;
        player = new Player().GetPlayer();
        ratioTime = player.Ratio;
        InitText();
        // Copies the sprite and animator controller from the battle asset's object onto the
        // scene's enemy sprite, so one scene can show any enemy.
        spriteEnemy.GetComponent<SpriteRenderer>().sprite = enemyButtle.Obj.GetComponent<SpriteRenderer>().sprite;
        spriteEnemy.GetComponent<Animator>().runtimeAnimatorController = enemyButtle.Obj.GetComponent<Animator>().runtimeAnimatorController;
        renderPlayer = spritePlayer.GetComponent<SpriteRenderer>();
        playerPos = spritePlayer.GetComponent<Transform>();
        posStart = playerPos.position;
        playerAnimator = spritePlayer.GetComponent<Animator>();

        renderEnemy = spriteEnemy.GetComponent<SpriteRenderer>();
        enemyPos = spriteEnemy.GetComponent<Transform>();
        posMonsterStart = enemyPos.position;
        enemyAnimator = spriteEnemy.GetComponent<Animator>();

        butAttack = GameObject.Find("ButtonAttack");
        butDefense = GameObject.Find("ButtonDefense+");
        butRun = GameObject.Find("ButtonRun");

        AddKeyboards();
        AnimationKeyboardClear();
        enemyAnimator.SetBool(animatorIsMoving, false);
        // Fires the player-turn handler directly, so the player always moves first.
        OnMotionCompletedEnemy?.Invoke(this, System.EventArgs.Empty);
    }

    private void InitText()
    {
        // Equipment bonus labels stay hidden when nothing is equipped in that slot.
        if (PlayerEquipment.itemAttack == null)
        {
            txtAttackEquipment.gameObject.SetActive(false);
        }
        if (PlayerEquipment.itemDefense == null)
        {
            txtDefenseEquipment.gameObject.SetActive(false);
        }

        txtHPMax.text = PlayerCharacter.HealthMax.ToString();
        txtManaMax.text = PlayerCharacter.ManaMax.ToString();
        txtHPMaxEnemy.text = enemy.HealthMax.ToString();
        canvasKoef.gameObject.SetActive(false);
        txtKoefCount.text = "0";
        txtKoefCountMax.text = player.Intellect.ToString();
    }
    /// <summary>
    /// Заполняем массив с клавишами для нажатия
    /// </summary>
    private void AddKeyboards()
    {
        // Char codes 65 to 90 are 'A' to 'Z'. Their string forms match KeyCode member names, which
        // lets AddKoefKeyboards use Enum.Parse on them.
        listKeyboards = new List<char>();
        for (int i = 65; i <= 90; i++)
        {
            listKeyboards.Add((char)i);
        }
    }

    /// <summary>
    /// During a round, handles at most one key per frame and then ticks the timer. Outside a round,
    /// it only refreshes the HP and mana displays, e.g. Health 45 of 60 fills the bar to 0.75.
    /// </summary>
    void Update()
    {
        if (isKeyboards)    //Состояние атаки 
        {
            if (keyCodes.Count != 0)
            {
                // During the lockout, keys are ignored but the timer still counts down, so a wrong
                // press costs time.
                if (isPause)
                {
                    timeElapsed += Time.deltaTime;
                    if (timeElapsed >= timePause)
                    {
                        isPause = false;
                        timeElapsed = 0f;
                    }
                    StartCoroutine(TimeUpdate());
                    return;
                }
                // A matched slot is overwritten with Minus as a done marker. When all six slots
                // hold Minus, the set has one distinct value and the set counts as finished. Any
                // other key pressed while no slot matches starts the lockout.
                KeyCode noKeyInputeKey = KeyCode.Minus;

                if (Input.GetKeyDown(keyCodes[0]))
                {
                    AnimationKeyboard(1);
                    keyCodes[0] = noKeyInputeKey;
                }
                else if (Input.GetKeyDown(keyCodes[1]))
                {
                    AnimationKeyboard(2);
                    keyCodes[1] = noKeyInputeKey;
                }
                else if (Input.GetKeyDown(keyCodes[2]))
                {
                    AnimationKeyboard(3);
                    keyCodes[2] = noKeyInputeKey;
                }
                else if (Input.GetKeyDown(keyCodes[3]))
                {
                    AnimationKeyboard(4);
                    keyCodes[3] = noKeyInputeKey;
                }
                else if (Input.GetKeyDown(keyCodes[4]))
                {
                    AnimationKeyboard(5);
                    keyCodes[4] = noKeyInputeKey;
                }
                else if (Input.GetKeyDown(keyCodes[5]))
                {
                    AnimationKeyboard(6);
                    keyCodes[5] = noKeyInputeKey;
                }
                else if (!Input.GetKeyDown(keyCodes[0]) &&
                    !Input.GetKeyDown(keyCodes[1]) &&
                    !Input.GetKeyDown(keyCodes[2]) &&
                    !Input.GetKeyDown(keyCodes[3]) &&
                    !Input.GetKeyDown(keyCodes[4]) &&
                    !Input.GetKeyDown(keyCodes[5]) && Input.anyKeyDown)
                    isPause = true;
            }
            //Атака пройдена
            if (keyCodes.ToHashSet().Count == 1)
            {
                // For a finished run set, the player escapes at a cost of 20% of current Health
                // when HealthMax is 30, otherwise 70%; Health 50 leaves 15. The last saved
                // position is written back, and the battle ends.
                if (statusFight == -1)
                {
                    PlayerCharacter.Health -= (PlayerCharacter.HealthMax == 30) ? PlayerCharacter.Health * 0.2f : PlayerCharacter.Health * 0.7f;
                    DataPlayerSerializer savedPlayer = BinarySerializer.DeserializePlayer();
                    SaveDataPlayer(new Vector3(savedPlayer.PositionX, savedPlayer.PositionY, savedPlayer.PositionZ));
                    GameOver();
                    return;
                }

                // COUNTKOEFKEY starts at -1 and goes up once per finished round. It is also the
                // index into the bonus tables, so with Intellect 3 at most four bonuses are added,
                // at indices 0 to 3, and never more than the tables' ten.
                if (COUNTKOEFKEY + 1 < koefListAttack.Count)
                {
                    // The step is taken only while COUNTKOEFKEY is below Intellect.
                    if (COUNTKOEFKEY < player.Intellect)
                    {
                        COUNTKOEFKEY = COUNTKOEFKEY + 1;
                        txtKoefCount.text = (COUNTKOEFKEY + 1).ToString();
                        player.Ratio += statusFight == 1 ? koefListAttack[COUNTKOEFKEY] : koefListDefence[COUNTKOEFKEY];
                        txtRatio.text = $"{Math.Round(player.Ratio * 100, 2)}%";
                        // A new set of six keys is drawn. Once COUNTKEY's Intellect limit is
                        // reached, none is drawn, and the all-Minus set simply waits for the
                        // timer.
                        AddKoefKeyboards(GetHeshSetKeyboards());
                    }
                }
            }
        }
        else
        {
            txtHP.text = Math.Round(PlayerCharacter.Health).ToString();
            hp_strip.fillAmount = PlayerCharacter.Health / PlayerCharacter.HealthMax;
            txtHPEnemy.text = Math.Round(enemy.Health).ToString();
            hp_stripEnemy.fillAmount = enemy.Health / enemy.HealthMax;
            txtMana.text = PlayerCharacter.Mana.ToString();
            mana_strip.fillAmount = (PlayerCharacter.Mana * 1f) / PlayerCharacter.ManaMax;
            return;
        }
        // TimeUpdate is evaluated here on every frame of an active round, and that evaluation is
        // what advances the countdown.
        StartCoroutine(TimeUpdate());
    }
    /// <summary>
    /// Ticks the round timer and shows it to one decimal. On expiry it applies the round's outcome,
    /// gives mana for attack or defense, and resets the round state and the key display.
    /// </summary>
    private string TimeUpdate()
    {
        time = time - Time.deltaTime;
        txtTime.text = Math.Round(time, 1).ToString();
        if (time < 0)
        {
            txtTime.text = "0.0";
            COUNTKOEFKEY = -1;
            isKeyboards = false;
            switch (statusFight)
            {
                case 1:
                    // The attack rises permanently by the round's Ratio: Attack 10 with Ratio 0.25
                    // becomes 12.5. The attack animation then deals the damage.
                    player.Attack += player.Attack * player.Ratio;
                    AnimationPlayer();
                    break;
                case 2:
                    // The turn passes to the enemy first, and then Defense grows by Ratio, capped
                    // at 0.7: 0.6 + 0.15 gives 0.7.
                    OnMotionCompleted?.Invoke(this, System.EventArgs.Empty);
                    if (player.Defense + player.Ratio >= 0.7f)
                        player.Defense = 0.7f;
                    else
                        player.Defense += player.Ratio;
                    break;
                case -1:
                    // A run whose timer ran out costs health scaled by the gap in maximum health:
                    // enemy 200 against player 100 costs 10.
                    PlayerCharacter.Health -= (enemy.HealthMax - PlayerCharacter.HealthMax) / 10;
                    OnMotionCompleted?.Invoke(this, System.EventArgs.Empty);
                    break;
            }
            switch (statusFight)
            {
                case 1:
                case 2:
                    // Mana rises by one per attack or defense round but never past ManaMax.
                    PlayerCharacter.Mana = Math.Min(PlayerCharacter.Mana + 1, PlayerCharacter.ManaMax);
                    magicSlot.UpdateCallbackTime();
                    break;
            }
            statusFight = 0;

            canvasKoef.gameObject.SetActive(false);
            txtKoefCount.text = "0";
            // Restores the base Ratio, so the next round's bonuses start again from zero.
            player.Ratio = ratioTime;
            AnimationKeyboardClear();
        }
        return "TimeUpdate";
    }

    #region Магия
    /// <summary>
    /// Called once per enemy turn, including frozen turns. For each effect of each active spell, it
    /// ticks that effect's icon counter. An effect that has just run out (status 0) is reverted,
    /// and an effect with no icon (status -1) counts as done. ToList iterates over a copy, so the
    /// reverts inside the loop don't disturb the loop.
    /// </summary>
    public void MagicGainUpdate()
    {  //Уменьшает кол-во ходов на которое наложено магическое заклинание
        for (int j = 0; j < stepSlot.Count; j++)
        {
            if (stepSlot[j] == null) continue;
            int cntStatus = 0;
            foreach (AttributeSpell.InfoSpellHelp infoSpellHelp in stepSlot[j].AttributeSpell.InfoSpellHelps.ToList())
            {
                Debug.Log($"Обновляем {infoSpellHelp.HelpFullInfo.name} с продолжительностью {infoSpellHelp.Duration} ");
                int status = UpdateStatusDamageMagic(infoSpellHelp.HelpFullInfo.name);
                if (status == 0)
                {
                    cntStatus++;
                    SpellActivateBonus(stepSlot[j], false, j, infoSpellHelp);
                }
                else if (status == -1)
                {
                    cntStatus++;
                }
            }
            // The slot is freed only when every effect of the spell is done. This runs after the
            // reverts, which write the same spell back into the slot.
            if (cntStatus == stepSlot[j].AttributeSpell.InfoSpellHelps.Count)
            {
                stepSlot[j] = null;
            }
        }
    }
    #endregion
    #region Функции кнопок
    public void ButtonRun()
    {
        GameRun();
    }
    public void ButtonAttack()
    {
        GameKeyboardsStart(true);
    }
    public void ButtonDefence()
    {
        GameKeyboardsStart(false);
    }
    #endregion Игровые процессы
    /// <summary>
    /// Opens an attack or defense round. The countdown comes from the time label set at the start
    /// of the player's turn; if that text doesn't parse, time becomes 0 and the round ends on its
    /// first tick.
    /// </summary>
    private void GameKeyboardsStart(bool isAttackPlus)
    {
        canvasKoef.gameObject.SetActive(true);
        txtKoefCount.text = "0";
        txtKoefCountMax.text = player.Intellect.ToString();
        isEnabledButton(false);

        AddKoefKeyboards(GetHeshSetKeyboards());
        float.TryParse(txtTime.text, out time);
        isKeyboards = true;
        statusFight = isAttackPlus ? 1 : 2;
    }
    /// <summary>
    /// A run attempt gets a fixed 10-second round and no bonus panel; statusFight -1 makes a
    /// finished set end the battle.
    /// </summary>
    private void GameRun()
    {
        isEnabledButton(false);

        AddKoefKeyboards(GetHeshSetKeyboards());
        float.TryParse("10", out time);
        isKeyboards = true;
        statusFight = -1;
    }

    /// <summary>
    /// Добавляем новые клавиши
    /// </summary>
    /// <param name="setKeyboards"></param>
    private void AddKoefKeyboards(HashSet<string> setKeyboards)
    {
        // The HashSet's enumeration order decides which slot gets which letter. The list is
        // rebuilt from scratch, so the Minus markers from the previous set disappear.
        List<string> strList = setKeyboards.ToList();
        keyCodes = new List<KeyCode>();
        for (int i = 0; i < strList.Count; i++)
        {
            keyCodes.Add((KeyCode)Enum.Parse(typeof(KeyCode), strList[i]));
        }

        AnimationKeyboardStart();
    }
    #region Анимация кнопочек
    private void AnimationKeyboard(int posWithOne)
    {
        // posWithOne is 1-based to match the object names keyboard1Image to keyboard6Image.
        GameObject.Find("keyboard" + posWithOne + "Image").GetComponent<Image>().color = Color_UI.ColorGameBackKeyboardActive;
    }
    private void AnimationKeyboardClear()
    {
        // Looks up each slot by name on every call, so each keyboardN object pair must exist in
        // the scene.
        for (int i = 1; i <= COUNTKEY; i++)
        {
            GameObject.Find("keyboard" + i + "Image").GetComponent<Image>().color = Color_UI.ColorGameOriginPerson;
            GameObject.Find("keyboard" + i + "Text").GetComponent<TMPro.TextMeshProUGUI>().text = " ";
        }
    }
    private void AnimationKeyboardStart()
    {
        for (int i = 1; i <= COUNTKEY; i++)
        {
            GameObject.Find("keyboard" + i + "Image").GetComponent<Image>().color = Color_UI.ColorGameBackKeyboard;
            // Reads keyCodes[i - 1] for i up to COUNTKEY, so keyCodes must hold at least COUNTKEY
            // entries.
            GameObject.Find("keyboard" + i + "Text").GetComponent<TMPro.TextMeshProUGUI>().text = keyCodes[i - 1].ToString();
        }
    }
    #endregion Анимация кнопочек

    #region Анимация атаки
    /// <summary>
    /// Draws random letters until COUNTKEY distinct ones are collected. Duplicates are absorbed by
    /// the set, and the loop only ends if COUNTKEY is at most the 26 letters available.
    /// </summary>
    private HashSet<string> GetHeshSetKeyboards()
    {
        HashSet<string> res = new HashSet<string>();
        System.Random random = new System.Random();
        while (res.Count != COUNTKEY)
        {
            res.Add(listKeyboards[random.Next(0, listKeyboards.Count)].ToString());
        }
        return res;
    }
    /// <summary>
    /// Анимация нападения на Enemy
    /// </summary>
    private void AnimationPlayer()
    {
        // The loop has no yield, so the player jumps there within one frame. From x = -5 toward an
        // enemy at x = 4, it takes 140 steps of 0.05 and stops at about x = 2.
        while (playerPos.position.x < spriteEnemy.transform.position.x - 2f)
        {
            playerPos.position += new Vector3(0.05f, 0, 0);
        }
        playerAnimator.SetBool(animatorIsAttack, true);
    }
    /// <summary>
    /// Damage equals base attack plus the equipment bonus.
    /// </summary>
    public void IsAttackPlayerAnimationStart()
    {
        DamageEnemy(player.Attack + PlayerEquipment.Attack);
    }
    /// <summary>
    /// Deals damage to the enemy, unless a roll blocks it. NextDouble is in [0, 1), so Defense 0.3
    /// blocks about 30% of hits and Defense 1 or more blocks every hit; a blocked hit changes no
    /// health.
    /// </summary>
    public void DamageEnemy(float dmg)
    {
        renderEnemy.color = Color_UI.ColorGameHIT;
        var canvas = GameObject.Find("Interface_Enemy");
        float dmgHP = dmg;
        if (new System.Random().NextDouble() <= enemy.Defense)
        {
            AddTextDamageBlock(canvas, posMonsterStart);
            return;
        }
        AddTextDamage(canvas, dmgHP, posMonsterStart);
        enemy.Health -= dmgHP;
        // When the enemy dies, experience is added and the player is saved at the enemy's world
        // position before scene 1 loads.
        if (enemy.Health <= 0)
        {
            //Сохранили нашего игрока
            PlayerCharacter.ExpUpgrade += enemy.Exp;
            SaveDataPlayer(new Vector3(enemy.Position.x, enemy.Position.y, enemy.Position.z));
            
            PlayerCharacter.SetExpAnimation(true);

            SceneManager.LoadScene(1);
            SceneManager.MoveGameObjectToScene(enemyButtle.Obj, SceneManager.GetActiveScene());
        }
    }
    /// <summary>
    /// Creates a fresh save record, stores the given position in it and writes it with the binary
    /// serializer.
    /// </summary>
    private static void SaveDataPlayer(Vector3 position)
    {
        DataPlayerSerializer dataPlayer = new DataPlayerSerializer();
        dataPlayer.SaveChanges();
        dataPlayer.InitPositionPlayer(position.x, position.y, position.z);
        BinarySerializer.SerializePlayer(dataPlayer);
    }

    #endregion
    #region Магия
    /// <summary>
    /// With isActivate true, applies the spell's effects; with false, reverts them. A given
    /// infoSpellHelp limits the work to that one effect. Instant effects (Attack, AttackProc,
    /// Health, HealthProc) return false on revert because nothing needs undoing. An unknown effect
    /// type returns false before the spell is recorded in its slot.
    /// </summary>
    public bool SpellActivateBonus(Spells spells, bool isActivate, int useSlot, AttributeSpell.InfoSpellHelp infoSpellHelp = null)
    {
        List<AttributeSpell.InfoSpellHelp> infos = spells.AttributeSpell.InfoSpellHelps;
        int sign = isActivate ? 1 : -1;
        Debug.Log("Активация SpellActivateBonus");
        foreach (AttributeSpell.InfoSpellHelp infoSpellHelpTemp in infos.ToList())
        {
            if (infoSpellHelp != null)
            {
                if (infoSpellHelp != infoSpellHelpTemp) continue;
            }
            Debug.Log($"{infoSpellHelpTemp.Help} с effectom = {infoSpellHelpTemp.Effect}");
            switch (infoSpellHelpTemp.Help)
            {
                case AttributeSpell.InfoSpellHelp.InfoSpellHelps.Attack:
                    if (isActivate)
                    {
                        DamageEnemy(player.Attack + infoSpellHelpTemp.Effect + PlayerEquipment.Attack);
                        StartCoroutine(TextUpAnimation());
                        break;
                    }
                    else
                    {
                        return false;
                    }
                case AttributeSpell.InfoSpellHelp.InfoSpellHelps.AttackProc:
                    if (isActivate)
                    {
                        // AttackProc scales base attack: Effect 1.5 with Attack 10 and equipment 2
                        // deals 17.
                        DamageEnemy(player.Attack * infoSpellHelpTemp.Effect + PlayerEquipment.Attack);
                        // Spell damage has no animation-end callback, so this coroutine clears the
                        // hit tint and label.
                        StartCoroutine(TextUpAnimation());
                        break;
                    }
                    else
                    {
                        return false;
                    }
                case AttributeSpell.InfoSpellHelp.InfoSpellHelps.DefenseUpdate:
                    // sign is +1 or −1, so the same line adds the bonus and later takes it away.
                    // An Effect of 5 means +0.05 Defense.
                    player.Defense += infoSpellHelpTemp.Effect / 100f * sign;
                    StaticInitTextUpgrade(1, $"{Math.Round(player.Defense * 100, 2)}%");
                    break;
                case AttributeSpell.InfoSpellHelp.InfoSpellHelps.Health:
                    if (isActivate)
                    {
                        PlayerCharacter.Health += infoSpellHelpTemp.Effect;
                        if (PlayerCharacter.Health >= PlayerCharacter.HealthMax)
                        {
                            PlayerCharacter.Health = PlayerCharacter.HealthMax;
                        }
                        break;
                    }
                    else
                    {
                        return false;
                    }
                case AttributeSpell.InfoSpellHelp.InfoSpellHelps.HealthProc:
                    if (isActivate)
                    {

                        // HealthProc heals a percentage of maximum health: Effect 20 with
                        // HealthMax 80 adds 16, capped at HealthMax.
                        PlayerCharacter.Health += (PlayerCharacter.HealthMax) * (infoSpellHelpTemp.Effect / 100f);
                        if (PlayerCharacter.Health >= PlayerCharacter.HealthMax)
                        {
                            PlayerCharacter.Health = PlayerCharacter.HealthMax;
                        }
                        break;
                    }
                    else
                    {
                        return false;
                    }
                case AttributeSpell.InfoSpellHelp.InfoSpellHelps.Freezing:
                    renderEnemy.color = isActivate ? Color_UI.ColorGameFreezing : Color_UI.ColorGameOriginPerson;
                    // Duration 3 gives Rollback 2, so the enemy skips its next two turns;
                    // reverting clears the freeze.
                    enemy.Rollback = isActivate ? infoSpellHelpTemp.Duration - 1 : 0;
                    break;
                case AttributeSpell.InfoSpellHelp.InfoSpellHelps.DefenseProc:
                    // Lowers enemy block chance by Effect percent, e.g. Effect 10 gives -0.1.
                    // Reverting adds the same amount back.
                    enemy.Defense += (-infoSpellHelpTemp.Effect / 100f * sign);
                    break;
                case AttributeSpell.InfoSpellHelp.InfoSpellHelps.DefenseMonsterResult:
                    if (isActivate)
                    {
                        savedDefenseMonster = enemy.Defense;
                        // Effect is used here as the block chance itself, without dividing by 100.
                        enemy.Defense = infoSpellHelpTemp.Effect;
                    }
                    else
                    {
                        enemy.Defense = savedDefenseMonster;
                    }
                    break;
                default:
                    return false;
            }
            if (isActivate)
            {
                Debug.Log($"Создаем {infoSpellHelpTemp.HelpFullInfo.name} с продолжительностью {infoSpellHelpTemp.Duration} изображение {infoSpellHelpTemp.HelpFullInfo.Icon}");
                // Each activated effect gets an icon that counts its remaining turns;
                // MagicGainUpdate later reads that count.
                CreateStatusDamageMagic(infoSpellHelpTemp.Duration, infoSpellHelpTemp.HelpFullInfo.name, infoSpellHelpTemp.HelpFullInfo.Icon);
            }

        }
        Debug.Log($"Запоминаем наш спел {spells} и слой {useSlot}");
        stepSlot[useSlot] = spells;
        return true;
    }
    /// <summary>
    /// The icon's Rollback label holds the turns left. An existing icon with the same key is kept,
    /// so recasting doesn't reset its count. A step of zero or less creates no icon, and
    /// MagicGainUpdate then treats that effect as done.
    /// </summary>
    public void CreateStatusDamageMagic(int step, string key, Sprite img)
    {
        Transform parentMag = AssetsPFImageMagic.Instance.GetContent();
        if (parentMag.Find("DamageMagic" + key) != null) return;
        if (step <= 0) return;
        Debug.Log("Создаем объект!!!");
        Transform instance = Instantiate(AssetsPFImageMagic.Instance.pfImageMagic, parentMag.position, Quaternion.identity, parentMag);
        instance.name = "DamageMagic" + key;
        instance.GetComponent<Image>().sprite = img;
        instance.Find("Rollback").GetComponent<TMPro.TextMeshProUGUI>().text = step.ToString();
    }
    /// <summary>
    /// Returns -1 when no icon exists. An unparseable count destroys the icon and returns 0.
    /// Otherwise the count drops by one: "3" becomes 2 and stays, while "1" becomes 0, destroys the
    /// icon and returns 0, which makes the caller revert the effect.
    /// </summary>
    public int UpdateStatusDamageMagic(string name)
    {
        Transform parentMag = AssetsPFImageMagic.Instance.GetContent();
        Transform tr = parentMag.Find("DamageMagic" + name);
        if (tr == null)
        {
            return -1;
        }
        Debug.Log("Проверяем уже созданный объект");
        bool isOK = int.TryParse(tr.Find("Rollback").GetComponent<TMPro.TextMeshProUGUI>().text, out int stepNow);
        if (!isOK)
        {
            Debug.Log("Уничтожаем объект");
            Destroy(tr.gameObject);
            return 0;
        }
        stepNow--;
        if (stepNow > 0)
            tr.Find("Rollback").GetComponent<TMPro.TextMeshProUGUI>().text = stepNow.ToString();
        else
        {
            Debug.Log("Уничтожаем объект");
            Destroy(tr.gameObject);
        }
        return stepNow;
    }
    /// <summary>
    /// n picks the label: 0 for attack, 1 for defense, 2 for ratio; any other value changes
    /// nothing.
    /// </summary>
    private void StaticInitTextUpgrade(int n, string value)
    {
        Debug.Log(txtAttack.text + " и " + value);
        switch (n)
        {
            case 0:
                txtAttack.text = value;
                break;
            case 1:
                txtDefense.text = value;
                break;
            case 2:
                txtRatio.text = value;
                break;
            default:
                return;
        }
    }
    #endregion
    #region ДЕЙСТВИЕ ПРОИСХОДИТ В МОМЕНТ РАНЕНИЯ ПРОТИВНИКА
    public void IsAttackPlayerAnimationEnd()
    {
        playerPos.position = posStart;
        // Frozen enemies keep the freeze tint instead of returning to their normal color.
        renderEnemy.color = (enemy.Rollback > 0) ? Color_UI.ColorGameFreezing : Color_UI.ColorGameOriginPerson;
        Destroy(textDamage);
    }
    #endregion
    #region УРОН
    private void AddTextDamage(GameObject canvas, float attack, Vector3 pos)
    {
        TMPro.TextMeshProUGUI txt = GetTextObject(canvas);
        txt.text = $"- {Math.Round(attack, 2)} xp";
        txt.color = Color_UI.ColorGameTextDamage;
        // The label sits half a unit right and 1.5 units above the given position.
        txt.transform.position = pos + new Vector3(0.5f, 1.5f, 0f);
        txt.transform.localScale = Vector3.one;
    }
    private TMPro.TextMeshProUGUI GetTextObject(GameObject canvas)
    {
        // Every hit creates a new GameObject under the canvas, and the previous label is no longer
        // referenced here.
        textDamage = new GameObject();
        textDamage.name = "damageHP";
        textDamage.transform.parent = canvas.transform;
        return textDamage.AddComponent<TMPro.TextMeshProUGUI>();
    }
    #endregion
    #region УРОН
    private System.Collections.IEnumerator TextUpAnimation()
    {
        yield return new WaitForSeconds(.5f);
        // Restores the tint after half a second, using the freeze color while the enemy is still
        // frozen.
        renderEnemy.color = (enemy.Rollback > 0) ? Color_UI.ColorGameFreezing : Color_UI.ColorGameOriginPerson;
        Destroy(textDamage);
    }
    private void AddTextDamageBlock(GameObject canvas, Vector3 pos)
    {
        TMPro.TextMeshProUGUI txt = GetTextObject(canvas);
        txt.text = "Блок";
        txt.color = Color_UI.ColorGameHIT;
        txt.transform.position = pos + new Vector3(0.5f, 1.5f, 0f);
        txt.transform.localScale = Vector3.one;
    }
    #endregion
    /// <summary>
    /// Анимация нападения на Player
    /// </summary>
    private void AnimationEnemy()
    {
        // Mirrors AnimationPlayer: within one frame, the enemy slides left until it is 2 units
        // right of the player.
        while (enemyPos.position.x > spritePlayer.transform.position.x + 2f)
        {
            enemyPos.position -= new Vector3(0.05f, 0, 0);
        }
        enemyAnimator.SetBool(animatorIsAttack, true);
    }
    /// <summary>
    /// Applies the enemy's hit to the player. The block chance is Defense plus equipment percent:
    /// 0.3 plus 10% blocks on rolls up to 0.4.
    /// </summary>
    public void IsAttackEnemyAnimationStart()
    {
        renderPlayer.color = Color_UI.ColorGameHIT;
        var canvas = GameObject.Find("Interface_Player");
        float damage = enemy.Attack;
        double isDefence = new System.Random().NextDouble();
        Debug.Log($"{player.Defense + PlayerEquipment.Defense / 100f} = зашита игрока!");
        if (isDefence <= player.Defense + (PlayerEquipment.Defense / 100f))
        {
            AddTextDamageBlock(canvas, posStart);
            return;
        }
        AddTextDamage(canvas, damage, posStart);
        PlayerCharacter.Health -= enemy.Attack;
        if (PlayerCharacter.Health <= 0)
        {
            // On death, the player is saved half a unit down and left of the enemy's position, and
            // the battle ends.
            SaveDataPlayer(new Vector3(enemy.Position.x - 0.5f, enemy.Position.y - 0.5f, 0));
            GameOver();
        }

    }
    public void IsAttackEnemyAnimationEnd()
    {
        // Returns the enemy to its recorded start position and clears the player's hit tint and
        // the damage label.
        enemyPos.position = posMonsterStart;
        renderPlayer.color = Color_UI.ColorGameOriginPerson;
        Destroy(textDamage);
    }
    public void PerehodEnemy()
    {
        // Clearing the attack flag and firing the player-turn event hands control back to the
        // player.
        enemyAnimator.SetBool(animatorIsAttack, false);
        OnMotionCompletedEnemy?.Invoke(this, System.EventArgs.Empty);
    }
    public void PerehodPlayer()
    {
        // Firing OnMotionCompleted starts the enemy's turn, or a skipped turn if the enemy is
        // frozen.
        playerAnimator.SetBool(animatorIsAttack, false);
        OnMotionCompleted?.Invoke(this, System.EventArgs.Empty);
    }

    /// <summary>
    /// Активирован ли ход игрока
    /// </summary>
    /// <param name="isAttackPlayer">true = Player</param>
    void isEnabledButton(bool isAttackPlayer)
    {
        // Enables or disables all three action buttons and the magic slot buttons together.
        butAttack.GetComponent<UnityEngine.UI.Button>().interactable = isAttackPlayer;
        butDefense.GetComponent<UnityEngine.UI.Button>().interactable = isAttackPlayer;
        butRun.GetComponent<UnityEngine.UI.Button>().interactable = isAttackPlayer;
        magicSlot.isEnabledButtonMagic(isAttackPlayer);
    }

    private void GameOver()
    {
        // Used after both death and a successful run. It removes the enemy from the battle asset,
        // returns to scene 1 and moves the enemy object into the active scene.
        enemyButtle.RemoveEnemies();
        SceneManager.LoadScene(1);
        SceneManager.MoveGameObjectToScene(enemyButtle.Obj, SceneManager.GetActiveScene());
    }
}
