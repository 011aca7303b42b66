/*
 * When the player touches a boss enemy, pauses the game, registers the enemy in the shared
 * EnemyButtle asset and fills the battle panel with its stats. RunPlayer undoes this: it steps the
 * player back, takes 5% of maximum health, clears the EnemyButtle, hides the panel and resumes
 * time. The static enemyButtle is what DataHolder keeps alive across scene loads.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// На кого повесить скрипт ( на монстра(префаб) )
public class TriggerEnemy : MonoBehaviour
{
    [Header("Canvas: Объект представления информации о битве")]
    [SerializeField] private Canvas ButtleArena;

    [Header("Image: Изображение монстра")]
    [SerializeField] private Image image;

    [Header("Текст: Атака монстра")]
    [SerializeField] private TextMeshProUGUI txtAttack;

    [Header("Текст: Защита монстра")]
    [SerializeField] private TextMeshProUGUI txtDefense;

    [Header("Текст: Жизни монстра")]
    [SerializeField] private TextMeshProUGUI txtHealth;

    [Header("Текст: Скорость монстра")]
    [SerializeField] private TextMeshProUGUI txtSpeed;

    [Header("Текст: Интеллект монстра")]
    [SerializeField] private TextMeshProUGUI txtIntellect;

    [Header("Текст: Удача монстра")]
    [SerializeField] private TextMeshProUGUI txtLucky;

    [Header("Текст: Имя монстра")]
    [SerializeField] private TextMeshProUGUI txtName;

    private Enemies enemy;

    public static EnemyButtle enemyButtle;

    [SerializeField] PlayerController playerController;

    [SerializeField] Button RunButton;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.tag != "Player")
            return;

        Debug.Log(GetComponent<BoxCollider2D>() + " " + GetComponent<CircleCollider2D>());
        enemy = GetComponent<Enemies>();
        // Assigned before the boss check, so any enemy the player touches sets the static field.
        enemyButtle = Resources.Load<EnemyButtle>("Enemies/Buttle/EnemyButtle");
		if (!enemy.IsBoss)
		{
			return;
		}
        RunButton.interactable = true;

        // A time scale of 0 freezes physics and scaled-time coroutines, including the spell
        // countdowns in MagicSlot, until RunPlayer or DataHolder sets it back to 1.
        Time.timeScale = 0;
        Sprite sprite = gameObject.GetComponent<SpriteRenderer>().sprite;
        enemyButtle.SetEnemies(enemy, gameObject);

        image.sprite = sprite;
        txtName.text = enemy.Name; // Имя
        txtAttack.text = Math.Round(enemy.Attack, 2).ToString();
        // Defense is shown as a percentage, e.g. 0.15 appears as "15".
        txtDefense.text = Math.Round(enemy.Defense * 100, 0).ToString();
        txtHealth.text = enemy.Health.ToString();
        txtSpeed.text = Math.Round(enemy.Speed, 2).ToString();
        txtIntellect.text = Math.Round(enemy.Intellect, 2).ToString();
        txtLucky.text = enemy.Lucky.ToString();
        ButtleArena.gameObject.SetActive(true);
    }

    public void RunPlayer()
    {
        Debug.Log("Вы успешно сбежали! Но потеряли 5% hp");
        var player = GameObject.FindGameObjectWithTag("Player");

        var position = playerController.GetPositionAnimation();
        Vector3 offset = new Vector3(0, 0, 0);
        var stepX = 0.7f;
        var stepY = 0.7f;
        // Code 0 picks the x sign from the sprite's flipX, and 1 and 2 set +y or −y; any other
        // code leaves the offset at zero. The offset is subtracted, so code 1 moves the player 0.7
        // down.
        switch (position)
        {
            case 0:
                var flipX = player.GetComponent<SpriteRenderer>().flipX;
                offset.x = flipX ? -stepX : stepX;
                break;
            case 1:
                offset.y = stepY;
                break;
            case 2:
                offset.y = -stepY;
                break;
        }
        player.GetComponent<Transform>().position -= offset;

        // Example: with a HealthMax of 200 the player loses 10.
        PlayerCharacter.Health -= PlayerCharacter.HealthMax * 0.05f;

        enemyButtle.RemoveEnemies();
        ButtleArena.gameObject.SetActive(false);
        Time.timeScale = 1;
    }
}
