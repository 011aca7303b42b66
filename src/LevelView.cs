using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows level, experience and a bar, and plays a floating "+N exp" text that rises and fades after
/// a short pause.
/// </summary>
public class LevelView : MonoBehaviour
{
    private Level levelSystem;
    private LevelAnimation levelAnimation;
    public TextMeshProUGUI levelText;
    public TextMeshProUGUI txtExp;
    public TextMeshProUGUI txtExpMax;
    public Image expBarImg; // образ. сказать уровень игроку и бар заполн от опыта
    private bool isTextExp;

    // анимация получения опыта
    public float timeToExp = 0.5f;
    public float speed = 50;
    public Vector3 direction = new Vector3(0, 1, 0);
    private float timePause = 0.5f;


    [SerializeField] private GameObject canvasTextExp; // канвас текста опыта
    [SerializeField] private TextMeshProUGUI objTextLvlExp;

    private TextMeshProUGUI textExp;
    private float timeElapsed = 0f;
    private float timeElapsedPause = 0f;

    private void Start()
    {

        txtExp.text = PlayerCharacter.Exp.ToString();
    }

    private void Update()
    {
        // The flag is reset at once so one request spawns exactly one floating text and one AddExp
        // call.
        if (PlayerCharacter.GetExpAnimation()) //  вызвает слушатель, если GetExpAnimation == true -- запускает анимацию опыта
        {
            PlayerCharacter.SetExpAnimation(false);

            textExp = Instantiate(objTextLvlExp, canvasTextExp.transform.position, Quaternion.identity, canvasTextExp.transform); // создаю объект
            textExp.text = $"+ {PlayerCharacter.ExpUpgrade} exp"; // присваиваю ему нужное значение

            // Experience is added when the text spawns, not when the animation ends, so the bar
            // moves during the pause.
            levelSystem.AddExp(); // добавляю очки опыта

            isTextExp = true; // проигрываю анимацию
        }

        if (isTextExp) // если пора проигрывать анимацию
        {
            // Nothing moves for timePause seconds (0.5 by default) after the text appears.
            timeElapsedPause += Time.deltaTime; // таймер паузы, чтоб начало анимации не был сразу, а запустился после паузы

            if (timeElapsedPause > timePause) // если таймеры больше паузы
            {
                timeElapsed += Time.deltaTime; // таймер для высчитывания executIn
                textExp.GetComponent<RectTransform>().localPosition += direction * speed * Time.deltaTime; // проигрывание анимации -- полеть вверх
                // Alpha falls linearly: with timeToExp 0.5, after 0.25 s of motion alpha is 0.5,
                // and it reaches 0 as the text is destroyed.
                textExp.color = new Color(textExp.color.r, textExp.color.g, textExp.color.b, (1 - timeElapsed / timeToExp)); // проигрывание анимации -- делаем исчезновение

                if (timeElapsed > timeToExp) // если анимация проиграна
                {
                    // Both timers must be reset, or the next animation would skip its pause and
                    // start partly faded.
                    timeElapsed = 0; // обнуляем всё
                    timeElapsedPause = 0;
                    Destroy(textExp.gameObject);
                    isTextExp = false; // чтоб снова не проигрывался
                }
            }
        }
    }


    public void ClickButtonExp(int exp)
    {
        // A second request during playback is dropped, because a new text would replace the
        // reference and the old one would never be destroyed.
        if (isTextExp) // если идет анимка, кнопки не работают
            return;

        PlayerCharacter.ExpUpgrade = exp; // что скопилось
        PlayerCharacter.SetExpAnimation(true); // вызов анимации (в update слушает)
    }

    private void SetExpBarSize(float expNormalized) // расчет для шкалы полоски опыта
    {
        expBarImg.fillAmount = expNormalized;
    }

    private void SetLevel(int level) // заполнение уровней
    {
        // The stored level counts from zero, so level 0 is shown as 1.
        levelText.text = (level + 1).ToString();
        txtExpMax.text = levelSystem.GetExpToNextLevel(level).ToString();
    }

    public void SetLevelSystem(Level levelSystem) // отображение в игре
    {
        this.levelSystem = levelSystem;
    }

    public void SetLevelAnimation(LevelAnimation levelAnimation) // подписка на слушатели(для анимации)
    {
        // SetLevelSystem must be called before this, because SetLevel reads GetExpToNextLevel from
        // levelSystem.
        this.levelAnimation = levelAnimation;

        SetLevel(levelAnimation.GetLevel());
        SetExpBarSize(levelAnimation.GetExpNormalize());

        levelAnimation.OnExperienceChanged += LevelAnimation_OnExperienceChanged;
        levelAnimation.OnLevelChanged += LevelAnimation_OnLevelChanged;
    }

    private void LevelAnimation_OnLevelChanged(object sender, EventArgs e)
    {
        SetLevel(levelAnimation.GetLevel());
    }
    private void LevelAnimation_OnExperienceChanged(object sender, EventArgs e)
    {
        txtExp.text = levelAnimation.GetExp().ToString();
        SetExpBarSize(levelAnimation.GetExpNormalize()); // заполнение полоски ( normalize -- сжатие чисел
    }
}
