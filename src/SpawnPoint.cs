/*
 * Acts as a save point for the player. Entering its trigger shows a saving message for two seconds
 * and stores the player's position both in the SpawnPointInfo resource and in the serialized
 * player data. Leaving shows a farewell message for five seconds. Each message is closed by the
 * TimeUpdateClose coroutine.
 */
using Assets.Characters.Player;
using System.Collections;
using TMPro;
using UnityEngine;

public class SpawnPoint : MonoBehaviour
{

    [SerializeField]
    private Transform imageMessage;
    [SerializeField]
    private TextMeshProUGUI textMessage;

    private void Start()
    {
        // Hides the message panel at start, so it appears only after a trigger.
        CloseMessage();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != "Player") return;

        UseMessage("Сохранение...");
        // The coroutine waits 2 seconds before closing. An earlier one is stopped first, so it
        // can't close a newer message early.
        StopAllCoroutines();
        StartCoroutine(TimeUpdateClose(2));

        DataPlayerSerializer dataPlayerSerializer = new DataPlayerSerializer();
        // The saved position is that of the object tagged Player, not of the collider that
        // entered.
        Vector3 positionPlayer = GameObject.FindGameObjectWithTag("Player").transform.position;

        var spawnPointInfo = Resources.Load<SpawnPointInfo>("Player/PlayerPoint");
        if (spawnPointInfo != null)
        {
            spawnPointInfo.Save(positionPlayer.x, positionPlayer.y);
        }

        dataPlayerSerializer.InitPositionPlayer(positionPlayer.x, positionPlayer.y, positionPlayer.z);
        dataPlayerSerializer.SaveChanges();
        BinarySerializer.SerializePlayer(dataPlayerSerializer);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag != "Player") return;
        UseMessage("Удачи тебе мой друг!");
        StopAllCoroutines();
        StartCoroutine(TimeUpdateClose(5));
    }

    /// <summary>
    /// Counts down one second per pass and closes the message when the counter reaches zero. With
    /// time 2, it waits twice and then closes after about two seconds.
    /// </summary>
    IEnumerator TimeUpdateClose(int time)
    {
        while (true)
        {
            if (time <= 0)
            {
                CloseMessage();
                break;
            }
            time--;
            yield return new WaitForSeconds(1);
        }
    }

    private void UseMessage(string text)
    {
        imageMessage.gameObject.SetActive(true);
        textMessage.text = text;
    }

    private void CloseMessage()
    {
        imageMessage.gameObject.SetActive(false);
        textMessage.text = string.Empty;
    }

}
